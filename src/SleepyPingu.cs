/*
 * After time seconds, flips the object between active and inactive once every second.
 */
using UnityEngine;

public class SleepyPingu : MonoBehaviour {
    public float time;

	// Use this for initialization
	void Start () {
        InvokeRepeating("RefreshSequence", time, 1);


    }

    void RefreshSequence()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
