/*
 * Runs a picture quiz in rounds. DoStart resets the schemes, puts the right picture in one capsule
 * and different decoys in the rest, and shows that picture in Images. A click on the matching
 * scheme grows the fire and flies the scheme into it, then either wins after ToAsk answers or
 * starts a new round two seconds later. A wrong click costs a life and disables that scheme until
 * the next round. canClick keeps only one click in play while tweens run.
 */
using UnityEngine;
using SelbeRio.GameUtil;
using DG.Tweening;
using SelbeRio.Visual;
using System;
using System.Collections.Generic;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.Events;

public class SchemeScript : MainGameScript {
    public LifeHUD lifeHUD;
    public AudioClip goodFX;
    public AudioClip badFX;
 

    public ObjectSequence[] Capsule;
    public ObjectSequence Images;
    public GameObject[] graphicSchemes;
    Randomizer GetAnRandomScheme;
    Randomizer GetGoodSchemeRnd;
    public ParticleSystem fire;
    public GameObject goodEffect;

    int goodIndex;
    int GoodRandomSchemeIndex;
    Vector3[] schemeInitialPositions;


    public bool canClick;
    public int ToAsk;

    [ReadOnly]
    public int Asked;
    /// <summary>
    /// The fire starts at a 1.8 s lifetime and size 1. Each right answer adds 0.2 and 1.5, giving
    /// 2.0 and 2.5 after the first answer and 2.2 and 4.0 after the second.
    /// </summary>
    float fireLifetime = 1.8f;
    float fireStartSize = 1f;

    private List<int> usedSchemes = new List<int>();
    /// <summary>
    /// usedImages keeps every round's correct picture, so none is asked twice. usedSchemes holds
    /// only this round's decoys and is cleared after each right answer.
    /// </summary>
    private List<int> usedImages = new List<int>();

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    // Use this for initialization
    void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        GetAnRandomScheme = new Randomizer(0, 14, true);
        GetGoodSchemeRnd = new Randomizer(0, graphicSchemes.Length - 1, true);

        foreach (GameObject schema in graphicSchemes)
        {
			schema.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedScheme;
        }

        schemeInitialPositions = new Vector3[graphicSchemes.Length];
        for (int i = 0; i < graphicSchemes.Length; i++)
        {
            schemeInitialPositions[i] = graphicSchemes[i].transform.position;
        }

        DoStart();
    }

    void ClickedScheme(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            canClick = false;
            
            int targetIndex = Array.IndexOf(graphicSchemes, target);
            // Every click gets the 1.2 bounce; after a wrong click the scheme is scaled back to 1.
            graphicSchemes[targetIndex].transform.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack);
            if (targetIndex == goodIndex)
            {
                Debug.Log("Good Click");
                sManager.Play(goodFXClip);
                Instantiate(goodEffect, graphicSchemes[targetIndex].transform.position, Quaternion.identity);
                Asked++;

                fireLifetime = fireLifetime + 0.2f;
                fireStartSize = fireStartSize + 1.5f;

                ParticleSystem.MainModule fireNewStats = fire.main;
                fireNewStats.startLifetime = fireLifetime;
                fireNewStats.startSize = fireStartSize;

                graphicSchemes[targetIndex].transform.DOScale(0.5f, 1).SetDelay(0.5f);
                Images.transform.parent.transform.DOScaleX(0, 0.5f).SetEase(Ease.Linear);

                for (int i = 0; i < graphicSchemes.Length; i++)
                {
                    if(i!=targetIndex)
                        graphicSchemes[i].transform.DOScale(0, 0.5f).SetEase(Ease.Linear);
                }
               
                // The scheme reaches the fire after the 0.5 s delay plus the 1 s move, and only
                // then is the round settled.
                graphicSchemes[targetIndex].transform.DOMove(fire.transform.position, 1).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(delegate ()
                {
                    graphicSchemes[targetIndex].transform.DOScale(0, 0.5f).SetEase(Ease.Linear);

                    usedSchemes.Clear();
                    if (Asked >= ToAsk)
                    {
                        Debug.Log("END GAME GOOD");
                        canClick = false;
                        die(1);
                    }
                    else
                    {
                        // Invoke looks the method up by name, so renaming DoStart breaks it.
                        // CancelInvoke on a loss drops a pending call.
                        Invoke("DoStart", 2);
                    }
                });
            }
            else
            {
                Debug.Log("Bad Click");
                sManager.Play(badFXClip);

                if (lifeHUD.decreaseLifes() <= 0)
                {
                    CancelInvoke();
                    Debug.Log("END GAME BAD");
                    die(0);
                    return;
                }
                // The wrong scheme stays unclickable for the rest of the round; DoStart re-enables
                // every collider.
                graphicSchemes[targetIndex].GetComponent<BoxCollider2D>().enabled = false;
                graphicSchemes[targetIndex].transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(() => canClick = true);
            }
		}
	}
	 
	
	void DoStart()
    {
        

        
        for(int i=0;i<graphicSchemes.Length;i++)
        {
            // Scale and position are restored here because a right answer shrinks the schemes to 0
            // and moves one into the fire. canClick returns once the scale tweens finish.
            graphicSchemes[i].transform.DOScale(1, 1.5f).SetEase(Ease.OutBack).OnComplete(() => canClick = true);
            graphicSchemes[i].GetComponent<BoxCollider2D>().enabled = true;
            graphicSchemes[i].transform.position = schemeInitialPositions[i];
        }
        Images.transform.parent.transform.DOScaleX(1,0.5f).SetEase(Ease.Linear);

        // goodIndex indexes both graphicSchemes and Capsule, so the two arrays are matched by
        // position.
        goodIndex = GetGoodSchemeRnd.getRandom();
        int randomScheme=0;

        // Drawn before the capsules are filled, so no decoy can show this round's picture. Loops
        // without end once all 15 images have been used, so ToAsk must stay below 15.
        do
        {
            GoodRandomSchemeIndex = GetAnRandomScheme.getRandom();
        } while (usedImages.Contains(GoodRandomSchemeIndex));

        usedImages.Add(GoodRandomSchemeIndex);

        for(int i=0;i<Capsule.Length;i++)
        {
            if(i==goodIndex)
            {
                Capsule[goodIndex].setCurrentChildIndex(GoodRandomSchemeIndex);
            }
            else
            {
                // Each decoy differs from the others this round and from the right picture, so
                // Capsule.Length can be at most 15.
                do
                {
                    randomScheme = GetAnRandomScheme.getRandom();
                } while (usedSchemes.Contains(randomScheme) || randomScheme == GoodRandomSchemeIndex);


                usedSchemes.Add(randomScheme);

                Capsule[i].setCurrentChildIndex(randomScheme);
            }
           
        }
        Images.setCurrentChildIndex(GoodRandomSchemeIndex);
        Debug.Log("Good index is : " + goodIndex);
    }
}
