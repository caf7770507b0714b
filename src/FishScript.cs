/*
 * At start, gathers every ObjectSequence below the fish object and gives each one a child index
 * drawn from a single Randomizer built over 0 to 6, one draw per sequence in turn.
 */
using UnityEngine;
using SelbeRio.GameUtil;
using SelbeRio.Visual;

public class FishScript : MonoBehaviour {
    public GameObject fish;
    Randomizer fishRandomizer;
    int fishIndex;

    ObjectSequence[] fishChildSequence;
	
	// Use this for initialization
	void Start () {
        fishChildSequence = fish.GetComponentsInChildren<ObjectSequence>();
        fishRandomizer = new Randomizer(0, 6, true);
        

        DoStart();
	}
	
    void DoStart()
    {
        for (int i = 0; i < fishChildSequence.Length; i++)
        {
            fishIndex = fishRandomizer.getRandom();
            fishChildSequence[i].setCurrentChildIndex(fishIndex);

        }
    }
}
