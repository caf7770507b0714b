/*
 * Tracks which mine spots on one mountain are held by robots; it hands out the first free spot by
 * index and marks it taken until FreeUpSpot clears it.
 */
using UnityEngine;
using SelbeRio.Common;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Events;

public class MartianMountainController : MonoBehaviour
{
    public Transform[] mineSpots;

    public bool[] isSpotOccupied;

    // Use this for initialization
    void Start ()
    {
        isSpotOccupied = new bool[mineSpots.Length];

        for (int i = 0; i < isSpotOccupied.Length; i++)
        {
            isSpotOccupied[i] = false;
        }
    }

    public Tuple<int, Vector3> GetFreeSpot()
    {
        // If every spot is taken, this random index and its position are returned without being
        // marked, so several robots can end up on one spot.
        int currentSpot = Random.Range(0, mineSpots.Length);
        Tuple<int, Vector3> freePos = new Tuple<int, Vector3>(currentSpot, mineSpots[currentSpot].position);

        for (int i = 0; i < mineSpots.Length; i++)
        {
            if(!isSpotOccupied[i])
            {
                isSpotOccupied[i] = true;

                freePos.First = i;
                freePos.Second = mineSpots[i].position;
                break;
            }
        }

        return freePos;
    }

    public void FreeUpSpot(int index)
    {
        isSpotOccupied[index] = false;
    }
}
