/*
 * An empty MonoBehaviour whose constructor takes no arguments and does nothing.
 */
using UnityEngine;
using SelbeRio.Data;

public class HouseCalc : MonoBehaviour {

	public HouseCalc ()
    {
		
	}
}
