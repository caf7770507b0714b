// The start: plays the host's part for the coconut game (src/CoconutSimonSays.cs) through the engine stand-in.
// It builds what the game's scene would hold, runs the frame loop, and plays as a player would: it watches which
// coconut lights up while the birds knock, then clicks the coconuts in that order (once a wrong one first).
using System;
using System.Collections.Generic;
using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Host.NewScene();
        Host.Logged += line => Console.WriteLine("[log] " + line);

        // The scene: ten coconuts (0-4 on the left bird's side), each with two hidden overlays.
        Coconut[] coconuts = new Coconut[10];
        for (int i = 0; i < coconuts.Length; i++)
        {
            GameObject go = Make("coconut" + i, new Vector3(i < 5 ? -6 + i : -3 + i, (i % 2) * 2, 0));
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>();
            coconuts[i] = go.AddComponent<Coconut>();
            coconuts[i].overlays = new GameObject[2];
            for (int o = 0; o < 2; o++)
            {
                coconuts[i].overlays[o] = Make(go.name + "_overlay" + o, go.transform.position, go);
                coconuts[i].overlays[o].SetActive(false);
            }
        }

        GameObject hud = Make("LifeHUD", Vector3.zero);
        for (int i = 0; i < 3; i++)
        {
            Make("life" + i, Vector3.zero, hud);
        }
        LifeHUD lives = hud.AddComponent<LifeHUD>();
        lives._currentLifes = 3;

        CoconutSimonSays game = Make("Game", Vector3.zero).AddComponent<CoconutSimonSays>();
        game.lifeHud = lives;
        game.goodFX = Host.BlankClip("good", 0.5f);
        game.badFX = Host.BlankClip("bad", 0.5f);
        game.clickFX = Host.BlankClip("click", 0.2f);
        game.allCoconuts = coconuts;
        game.leftBigBird = Make("leftBigBird", new Vector3(-8, 4, 0));
        game.leftBigBirdRotator = Make("leftBigBirdRotator", new Vector3(-8, 5, 0), game.leftBigBird);
        game.rightBigBird = Make("rightBigBird", new Vector3(8, 4, 0));
        game.rightBigBirdRotator = Make("rightBigBirdRotator", new Vector3(8, 5, 0), game.rightBigBird);
        game.replayButton = Make("replayButton", new Vector3(0, -4, 0));
        game.replayButton.AddComponent<BoxCollider2D>();

        // The player: a coconut that lights up while the replay button is hidden (the birds knock) joins the
        // sequence; once the button is back, the sequence is clicked.
        bool[] lit = new bool[coconuts.Length];
        List<int> sequence = new List<int>();
        bool wrongClicked = false;
        int round = 0;
        while (!game.gameIsDead && Time.time < 300)
        {
            Host.Frame();
            for (int i = 0; i < coconuts.Length; i++)
            {
                bool on = Array.Exists(coconuts[i].overlays, o => o.activeSelf);
                if (on && !lit[i] && !game.replayButton.activeSelf)
                {
                    sequence.Add(i);
                }
                lit[i] = on;
            }
            if (sequence.Count > 0 && game.replayButton.activeSelf)
            {
                round++;
                Console.WriteLine("Round " + round + ": the birds knocked on " + string.Join(", ", sequence));
                if (!wrongClicked)
                {
                    wrongClicked = true;
                    int wrong = (sequence[0] + 1) % coconuts.Length;
                    Console.WriteLine("Clicking coconut " + wrong + " (wrong)");
                    Host.Click(coconuts[wrong].gameObject);
                    Console.WriteLine("Lives left: " + lives._currentLifes);
                }
                foreach (int i in sequence)
                {
                    Console.WriteLine("Clicking coconut " + i);
                    Host.Click(coconuts[i].gameObject);
                    Host.Run(0.2f);
                }
                sequence.Clear();
            }
        }

        Host.Run(0.1f);
        Console.WriteLine("Grade: " + game.grade + ", lives left: " + lives._currentLifes);
        Console.WriteLine("Scene now: " + SceneManager.GetActiveScene().name);
        Console.WriteLine(Host.Errors.Count == 0 ? "No errors." : "Errors: " + Host.Errors.Count + ", first: " + Host.Errors[0]);
    }

    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, true);
        }
        go.transform.position = position;
        return go;
    }
}
