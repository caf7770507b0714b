/*
 * Highlights a coconut by turning on one overlay picked through a Randomizer and hiding all
 * overlays after a given duration; CoconutEvent is an empty subclass that routes mouse events with
 * the Coconut as their target.
 */
using UnityEngine;
using System.Collections;
using SelbeRio.Events;
using SelbeRio.GameUtil;

public class Coconut : MonoBehaviour
{
    //========================================
    //              PUBLIC VARS
    //========================================

    public GameObject[] overlays;

    private Randomizer highlightRandom;
     
    // Use this for initialization
    void Start()
    {
        highlightRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(overlays, false);
    }

    public void doHighLight(float duration)
    {
        StartCoroutine(highLight(duration));
    }

    IEnumerator highLight(float duration)
    {
        // One overlay is shown, but every overlay is hidden at the end, so when highlights
        // overlap, the first coroutine to finish clears all of them.
        overlays[highlightRandom.getRandom()].SetActive(true);
        yield return new WaitForSeconds(duration);
        foreach (GameObject overlay in overlays)
            overlay.SetActive(false);
    }
}

public class CoconutEvent : GenericMouseEvent<Coconut>
{
}
