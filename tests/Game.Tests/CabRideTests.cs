/*
 * Tests CabRide. Build wires three rows of three waiting animals and a cab with its own three
 * riders, three homes and a sad face, then plays two seconds. Animals picks the current animal of
 * each row whose child index does or does not match the home the cab shows. The win test clicks a
 * matching animal toAsk times, allowing seven seconds per ride. The loss test clicks wrong animals
 * on two lives.
 */
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class CabRideTests
{
    static CabRide Build(int lives)
    {
        Scene.Open();
        CabRide game = Scene.Add<CabRide>("game");
        game.lifeHUD = Scene.Lives(lives);
        game.goodFX = game.badFX = Scene.Clip();
        game.speechFX = Scene.Clips(3);
        game.relistenBtn = Scene.Obj("relisten", null, typeof(BoxCollider2D));
        game.badEffectPrefab = Scene.Prefab("bad", typeof(ParticleSystemCleaner)).GetComponent<ParticleSystemCleaner>();
        game.animals = new[] { Scene.Sequence("left", 3), Scene.Sequence("middle", 3), Scene.Sequence("right", 3) };
        game.cab = Scene.Add<Cab>("cab");
        game.cab.animals = Scene.Sequence("rider", 3, game.cab.gameObject);
        game.cab.homes = Scene.Sequence("home", 3);
        game.cab.sadFace = Scene.Obj("sad", game.cab.gameObject);
        Scene.Play();
        Host.Run(2f);
        return game;
    }

    // The waiting animals that are (or are not) the one whose home the cab shows.
    static GameObject[] Animals(CabRide game, bool asked)
    {
        // The match is by index only: with homes at child 1, every row whose current animal is
        // also child 1 counts as asked.
        return game.animals.Where(a => (a.CurrentChildIndex == game.cab.homes.CurrentChildIndex) == asked)
            .Select(a => a.CurrentChild).ToArray();
    }

    [Fact]
    public void Clicking_the_named_animals_drives_them_home_to_the_win()
    {
        CabRide game = Build(3);
        Scene.Click(game.relistenBtn);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
        for (int i = 0; i < game.toAsk; i++)
        {
            Scene.Click(Animals(game, true)[0]);
            Assert.True(game.cab.animals.gameObject.activeSelf);
            // Seven seconds is the time allowed for each ride before the next animal is clicked.
            Host.Run(7f);
        }
        Assert.True(game.gameIsDead);
        Assert.Equal(1, game.grade);
        Assert.Equal(3, game.lifeHUD._currentLifes);
        Scene.NoErrors();
    }

    [Fact]
    public void Only_the_first_wrong_click_on_an_animal_costs_a_life()
    {
        CabRide game = Build(2);
        GameObject[] wrong = Animals(game, false);
        Scene.Click(wrong[0]);
        // The second click on the same animal must not cost a life, so two lives drop only to 1.
        Scene.Click(wrong[0]);
        Assert.Equal(1, game.lifeHUD._currentLifes);
        Assert.True(game.cab.sadFace.activeSelf);
        // A different wrong animal then takes the last life.
        Scene.Click(wrong[1]);
        Assert.True(game.gameIsDead);
        Assert.Equal(0, game.grade);
        Scene.NoErrors();
    }
}
