/*
 * Drives BoyRunn through the test host. Open builds a runner with its sound clips, a life display,
 * two buttons that each hold an arrow, and one checkpoint, then starts play and triggers that
 * checkpoint. The first test runs the boy right, flips gravity with the second button, and loses a
 * life on a route-tagged collider. It then waits for the respawn at the checkpoint with gravity
 * back down and wins on an object named End. The second test loses its only life on a route and
 * ends with grade 0.
 */
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class BoyRunnTests
{
    static BoyRunn Open(int lives)
    {
        Scene.Open();
        BoyRunn game = Scene.Obj("Boy", null, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D)).AddComponent<BoyRunn>();
        game.badFX = Scene.Clip();
        game.clickFX = Scene.Clip();
        game.lifeHud = Scene.Lives(lives);
        game.speed = 4f;
        game.gravityUpIndex = -9.81f;
        game.gravityDownIndex = 9.81f;
        game.bzzEffect = Scene.Prefab("bzz", typeof(ParticleSystemCleaner)).GetComponent<ParticleSystemCleaner>();
        game.buttons = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            game.buttons[i] = Scene.Obj("button" + i, null, typeof(BoxCollider2D));
            Scene.Obj("arrow", game.buttons[i], typeof(SpriteRenderer));
        }
        game.checkPoints = new[] { Scene.Obj("checkpoint0", null, typeof(BoxCollider2D)) };
        // This x of -6 is the position the first test expects after the respawn.
        game.checkPoints[0].transform.position = new Vector3(-6, 0, 0);
        Scene.Play();
        // The runner starts on the first checkpoint.
        Assert.True(Host.Trigger(game.gameObject, game.checkPoints[0]));
        return game;
    }

    static GameObject Route()
    {
        GameObject route = Scene.Obj("route", null, typeof(BoxCollider2D));
        // The "route" tag is what marks this collider as one that costs a life when the runner
        // hits it.
        route.tag = "route";
        return route;
    }

    [Fact]
    public void Runs_flips_gravity_respawns_after_a_route_and_wins_at_the_End()
    {
        BoyRunn game = Open(3);
        Host.Run(1f);
        Assert.True(game.transform.position.x > 3f);
        Scene.Click(game.buttons[1]);
        Assert.Equal(9.81f, Physics2D.gravity.y);
        Assert.True(game.buttons[0].activeSelf);

        Assert.True(Host.Collide(game.gameObject, Route()));
        Assert.Equal(2, game.lifeHud._currentLifes);
        // Speed must be back to 4 within the 3-second limit; the respawn is checked only after
        // that.
        Assert.True(Host.RunUntil(() => game.speed == 4f, 3f));
        Assert.Equal(new Vector3(-6, 0, 0), game.transform.position);
        Assert.Equal(-9.81f, Physics2D.gravity.y);

        Assert.True(Host.Trigger(game.gameObject, Scene.Obj("End", null, typeof(BoxCollider2D))));
        Assert.True(game.gameIsDead);
        Assert.Equal(1, game.grade);
        // Just over a second after the win, the runner's sprite is expected to be fully
        // transparent.
        Host.Run(1.1f);
        Assert.Equal(0f, game.GetComponent<SpriteRenderer>().color.a);
        Scene.NoErrors();
    }

    [Fact]
    public void The_last_life_lost_on_a_route_ends_with_grade_0()
    {
        BoyRunn game = Open(1);
        Assert.True(Host.Collide(game.gameObject, Route()));
        Assert.True(game.gameIsDead);
        Assert.Equal(0, game.grade);
        Scene.NoErrors();
    }
}
