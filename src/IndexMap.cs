/*
 * Holds the index of the current season as a shared counter.
 */
using UnityEngine;

public class IndexMap : MonoBehaviour {
    public int mapIndex;
}
