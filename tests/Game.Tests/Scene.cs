using System;
using SelbeRio.Visual;
using UnityEngine;

/// <summary>
/// Plays the part of a loaded scene: objects are built under an inactive root, so their fields are set before
/// Awake runs, as they are when Unity loads a scene; Play() activates the root and runs the first frame.
/// </summary>
public static class Scene
{
    public static GameObject Root { get; private set; }

    public static void Open()
    {
        Host.NewScene();
        Root = new GameObject("Scene");
        Root.SetActive(false);
        GameObject cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
    }

    public static void Play()
    {
        Root.SetActive(true);
        Host.Frame();
    }

    public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent((parent ?? Root).transform, false);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static AudioClip Clip(string name = "clip")
    {
        return Host.BlankClip(name, 0.5f);
    }

    public static AudioClip[] Clips(int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = Clip("clip" + i);
        }
        return clips;
    }

    /// <summary>An ObjectSequence whose children carry a SpriteRenderer (and a collider, so they can be clicked).</summary>
    public static ObjectSequence Sequence(string name, int children, GameObject parent = null)
    {
        GameObject go = Obj(name, parent, typeof(SpriteRenderer));
        for (int i = 0; i < children; i++)
        {
            Obj(name + "_" + i, go, typeof(SpriteRenderer), typeof(BoxCollider2D));
        }
        return go.AddComponent<ObjectSequence>();
    }

    /// <summary>A LifeHUD with one icon child per life.</summary>
    public static LifeHUD Lives(int lives)
    {
        GameObject hud = Obj("LifeHUD");
        for (int i = 0; i < lives; i++)
        {
            Obj("life" + i, hud, typeof(SpriteRenderer));
        }
        LifeHUD lifeHUD = hud.AddComponent<LifeHUD>();
        lifeHUD._currentLifes = lives;
        return lifeHUD;
    }

    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = Host.MakePrefab(name);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>Clicks with no error logged; fails the test when the object could not be clicked.</summary>
    public static void Click(GameObject target)
    {
        if (!Host.Click(target))
        {
            throw new InvalidOperationException(target.name + " cannot be clicked");
        }
    }

    public static void NoErrors()
    {
        if (Host.Errors.Count > 0)
        {
            throw new Exception("logged: " + Host.Errors[0]);
        }
    }
}
