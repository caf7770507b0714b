/*
 * Draws one value per card from a semi-random generator bounded by 0 and 9, shuffles the whole
 * sequence, and hands each deck a consecutive slice sized to its own card count, in the order of
 * the decks array.
 */
using UnityEngine;
using SelbeRio.Interface;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using DG.Tweening;

using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Common;

public class FairwaySolitairLevel: MonoBehaviour
{
    public CardDeck[] decks;
    [ReadOnly]
    public int totalCardCount;
    
    public void Start()
    {
        foreach (CardDeck item in decks)
        {
            totalCardCount += item.allCards.Count;
        }

        Randomizer r = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 9, false);
        int[] sequence = new int[totalCardCount];
        for (int i = 0; i < totalCardCount; i++)
        {
            sequence[i] = r.getRandom(false);
        }

        //shuffle the sequence
        ArrayUtils.randomize(ref sequence);

        Debug.Log(ArrayUtils.ArrayToString(sequence));

        //distribute the sequence to decks
        int index = 0;
        foreach (CardDeck item in decks)
        {
            int[] sub_sequence = new int[item.allCards.Count];
            for (int i = 0; i < item.allCards.Count; i++)
            {
                // index carries on from one deck to the next, so the slices never overlap and
                // together use the whole sequence exactly once.
                sub_sequence[i] = sequence[index];
                index++;
            }
            Debug.Log(ArrayUtils.ArrayToString(sub_sequence));
            item.setCards(sub_sequence);
        }
    }
}
