using System.Collections.Generic;
using SelbeRio.Visual;
using UnityEngine;

/// <summary>
/// A pile of cards; each card is a sequence of the digits 0-9.
/// </summary>
public class CardDeck : MonoBehaviour
{
    public List<ObjectSequence> allCards;

    /// <summary>
    /// Card i shows digits[i].
    /// </summary>
    public void setCards(int[] digits)
    {
        for (int i = 0; i < allCards.Count; i++)
            allCards[i].setCurrentChildIndex(digits[i]);
    }
}
