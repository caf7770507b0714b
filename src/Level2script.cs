/*
 * Runs a level where each mouse click pushes the player away, the player gathers numbered keys,
 * and the keys must then be clicked in ascending order. Start gives every key a number from the
 * Randomizer, shows it through GetNumber and keeps a sorted copy in orderedNumbers. Once
 * collectedKeys reaches cadruKeys.Length, movement stops and OrderKeys checks each click against
 * orderedNumbers. A hazard hit costs a life and returns the player to the last respawn point
 * touched. Running out of lives calls die(0); placing the last key calls die(1).
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Visual;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level2Script : MainGameScript
{
	/// <summary>
	/// Supplies the sound manager, effect clips and life counter this level uses.
	/// </summary>
	public MeduzaInpulseControll level1Script;
	public float speed;
	private Vector3 directionVector;

	public GameObject player;
	public GameObject goodEffect;
	public GameObject badEffect;
	public GameObject steamEffect;
	public GameObject AllSceneObjects;

	public GameObject[] reSpawnPositions;
	public GameObject[] keys;
	public GameObject[] cadruKeys;
	public GameObject[] colloredKeys;
	public GameObject[] sortKeys;

	public CamFollowScript cam;

	public GameObject endLevelPanel;
	public GameObject firsEndPanel;

	Randomizer numberRandom;
	int randomNumber;
	/// <summary>
	/// Holds the digit sequences of the key being set up in Start. GetNumber reads this together
	/// with randomNumber, so both must be set for the same key before each call.
	/// </summary>
	ObjectSequence[] keysChildSequence;

	/// <summary>
	/// Index into reSpawnPositions of the last point the player touched. It stays 0 until one is
	/// touched, so the first point is the default.
	/// </summary>
	int respawnIndex;
	List<int> collectedKeys = new List<int> ();
	List<int> orderedNumbers = new List<int> ();

	/// <summary>
	/// keyClick blocks new picks while a placed key is still moving; canClick gates the push input
	/// in Update.
	/// </summary>
	bool keyClick=true;
	bool canClick = true;

	/// <summary>
	/// keyIndex selects the next frame in cadruKeys to fade in, listNumbersIndex the next expected
	/// number in orderedNumbers, and sortIndex the next slot in sortKeys.
	/// </summary>
	int keyIndex = 0;
	int listNumbersIndex = 0;
	int sortIndex = 0;

	void Start()
	{
		// collision and deactivate
		player.transform.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += ObjectsCollision;
		firsEndPanel.SetActive (false);
		foreach (GameObject target in reSpawnPositions)
		{
			target.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += RespawnPoint;
		}

		//keys
		foreach(GameObject key in keys)
		{
			key.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += Collect_a_Key;

		}
		numberRandom = new Randomizer (1, 31, true);
		for(int i=0; i<keys.Length; i++)
		{
			// key random number
			randomNumber = numberRandom.getRandom (false);
			orderedNumbers.Add (randomNumber);
				// get key number sequence
				keysChildSequence = keys [i].GetComponentsInChildren<ObjectSequence>();

		GetNumber ();
		}
		// Sorting after every key is numbered turns orderedNumbers into the click order: for
		// example, keys numbered 17, 4 and 23 must be clicked as 4, 17, 23.
		orderedNumbers.Sort ();

	}

	void Collect_a_Key(ColliderEventSystem eventTarget, Collider2D other)
	{
		if(other.name == "Meduza2")
		{
			Debug.Log ("Key picked up");
			level1Script.sManager.Play (level1Script.goodFXClip);
			// The sender's index in keys also picks its matching entry in colloredKeys, which the
			// key is later moved onto and parented under.
			int keyTarget = Array.IndexOf(keys, eventTarget.gameObject);
			Instantiate(goodEffect, keys[keyTarget].transform.position, Quaternion.identity);

			collectedKeys.Add (keyTarget);

			// Disabled at once so a second trigger during the tween cannot add the same key twice
			// to collectedKeys.
			keys [keyTarget].GetComponent<BoxCollider2D> ().enabled = false;

			// The 0.2 second scale tween acts as a short delay before the key moves onto its slot.
			// Its digit sprites then go to the foreground6 sorting layer so they draw in front.
			keys [keyTarget].transform.DOScale (1f, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
				{
					keys [keyTarget].transform.position = colloredKeys [keyTarget].transform.position;
					keys [keyTarget].transform.parent = colloredKeys [keyTarget].transform;
					keys [keyTarget].transform.rotation = Quaternion.Euler(Vector3.zero);
					// number in front of any key
				keys[keyTarget].transform.GetChild(2).GetComponent<SpriteRenderer>().sortingLayerName="foreground6";
					
					ObjectSequence[] children = keys[keyTarget].GetComponentsInChildren<ObjectSequence>();
					for (int i = 0; i < children.Length ; i++) 
					{
					children[i].CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName="foreground6";
					}

				});

			////////////////////////////////////////////////////////////////
			// check if all keys are collected
			if (collectedKeys.Count >= cadruKeys.Length) 
			{
				player.SetActive (false);
				AllSceneObjects.SetActive (false);

				//click on colored keys
				endLevelPanel.transform.DOLocalMove (new Vector3 (0, 0, 10), 0.5f, false).SetEase(Ease.Linear);
				foreach(GameObject target in keys)
				{
				// Colliders are turned back on because collection disabled them, and the mouse
				// events need them to reach the keys.
				target.GetComponent<BoxCollider2D> ().enabled = true;
					target.GetOrAddComponent<MouseEventSystem>().MouseEvent += OrderKeys;
				}
				// Stops pushes in Update while the ordering phase runs.
				canClick = false;
			}//-----------------------------------------------------------------------
			else
			{
				// activate cadru for keys
				player.transform.GetChild (0).transform.GetChild (0).gameObject.SetActive (false);
				// Swaps the player's inner visuals while the next frame fades in over one second,
				// then swaps them back.
				player.transform.GetChild (0).transform.GetChild (1).gameObject.SetActive (true);
				cadruKeys [keyIndex++].GetComponent<SpriteRenderer> ().DOFade (1, 1f).SetEase(Ease.Linear).OnComplete (() => 
					{
						player.transform.GetChild (0).transform.GetChild (0).gameObject.SetActive (true);
						player.transform.GetChild (0).transform.GetChild (1).gameObject.SetActive (false);
					});
			}
		}
	}
	//////////////////////////////////////////////////////

	void OrderKeys(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.DOWN)
		{
		if(keyClick)
			{
				int currentKeyIndex = Array.IndexOf(keys, target);
				// A key's first two children hold its tens and ones digit sequences.
				ObjectSequence firstNumber = keys [currentKeyIndex].transform.GetChild (0).gameObject.GetComponent<ObjectSequence>();
				ObjectSequence secondNumber = keys [currentKeyIndex].transform.GetChild (1).gameObject.GetComponent<ObjectSequence>();

						// Both digits being active means a two-digit number, since GetNumber hides
						// the second digit for numbers below 10.
						if(keys [currentKeyIndex].transform.GetChild (0).gameObject.activeSelf && keys [currentKeyIndex].transform.GetChild (1).gameObject.activeSelf)
						{
							// For example, tens index 2 and ones index 7 give 27.
							int currentTarget = firstNumber.CurrentChildIndex*10 + secondNumber.CurrentChildIndex;


							// On a match, the key's slot moves to the next sortKeys position and
							// the expected number advances. keyClick stays false until the move
							// ends, so clicks made during it are ignored.
							if(currentTarget == orderedNumbers[listNumbersIndex])
							{
								keyClick = false;
								colloredKeys [currentKeyIndex].transform.DOMove (sortKeys[sortIndex++].transform.position, 0.2f).SetEase (Ease.Linear)
									.OnComplete (() => 
										{
											keyClick = true;
											// Disabling the collider stops further mouse events on
											// a key that is already placed.
											keys [currentKeyIndex].GetComponent<BoxCollider2D>().enabled = false;
										});

								Debug.Log ("Good Click");
								level1Script.sManager.Play(level1Script.goodFXClip);
								listNumbersIndex++;
							}
							else
							{
								Debug.Log ("Bad Click");
								level1Script.sManager.Play(level1Script.badFXClip);


								// A wrong click costs a life; at zero or fewer lives the level
								// ends through die(0).
								if(level1Script.lifeHUD.decreaseLifes() <= 0)
								{
									canClick = false;
									StopAllCoroutines();
									Debug.Log ("END GAME BAD");
									die (0);
									return;
								}
							}

						}
						else
						{
							// When only one digit is shown, that digit is the whole number.
							int currentTarget = firstNumber.CurrentChildIndex;
							if(currentTarget == orderedNumbers[listNumbersIndex])
							{
								keyClick = false;
								colloredKeys [currentKeyIndex].transform.DOMove (sortKeys[sortIndex++].transform.position, 0.2f).SetEase (Ease.Linear)
									.OnComplete (() => 
										{
											keyClick = true;
											keys [currentKeyIndex].GetComponent<BoxCollider2D>().enabled = false;
									});

								Debug.Log ("Good Click");
								level1Script.sManager.Play(level1Script.goodFXClip);
								listNumbersIndex++;
							}
							else
							{
								Debug.Log ("Bad Click");
								level1Script.sManager.Play(level1Script.badFXClip);

								if(level1Script.lifeHUD.decreaseLifes() <= 0)
								{
									canClick = false;
									StopAllCoroutines();
									Debug.Log ("END GAME BAD");
									die (0);
									return;
								}
							}
						}
						// check if it was the last click
					if(sortIndex >= cadruKeys.Length)
					{
						keyClick = false;

					StopAllCoroutines();

						Debug.Log ("END GAME GOOD");
						die (1);
					}
				
			}
		}
			
	}
			
			///////////////////////////////////////////////////////

	public int GetNumber()
	{
		// transform random number in string
		string keyNumber = randomNumber.ToString ();

		// Two-digit values are written digit by digit: 27 becomes the text 27, so sequence 0 shows
		// 2 and sequence 1 shows 7.
		if (randomNumber >= 10) 
		{
			// transform string to char 
			char[] digits = keyNumber.ToCharArray ();

			// put number in key
			for(int i=0; i<keyNumber.Length; i++)
			{
				int digit = int.Parse(digits [i].ToString());
				keysChildSequence [i].setCurrentChildIndex (digit);
			}
			}
		else
		{
			// One-digit values use only the first sequence, moved to a fixed local position. The
			// second sequence is hidden, which is what OrderKeys checks to read the number.
			keysChildSequence [0].setCurrentChildIndex (randomNumber);
			keysChildSequence [0].transform.localPosition = new Vector3 (-0.013f, 0.529f, 0);
			keysChildSequence [1].gameObject.SetActive (false);
		}


		// This is the same value Start has already stored in orderedNumbers.
		return randomNumber;

		}
		

	void RespawnPoint(ColliderEventSystem eventTarget, Collider2D other)
	{
		if (other.name.Contains ("Meduza2")) 
		{
			// Records which respawn point the player object last entered, so Respawn knows where
			// to return it.
			respawnIndex = Array.IndexOf(reSpawnPositions, eventTarget.gameObject);
		}
	}

	void ObjectsCollision(ColliderEventSystem eventTarget, Collider2D other)
	{
		// Any trigger whose name contains ac counts as a hazard.
		if(other.name.Contains ("ac"))
		{
		// Stops the player and disables its collider so the hazard cannot hit again. It also shows
		// a hurt visual and stops the camera following.
		canClick = false;
		player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		player.GetComponent<PolygonCollider2D> ().enabled = false;
		Instantiate(badEffect, player.transform.position, Quaternion.identity);
		player.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(false);
		player.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.SetActive(true);
		cam.follow = false;
		level1Script.sManager.Play (level1Script.badFXClip);

			if(level1Script.lifeHUD.decreaseLifes() <= 0)
			{
				canClick = false;
				StopAllCoroutines();
				Debug.Log ("END GAME BAD");
				die (0);

			}
			else
			{
		// With lives left, BadHead swaps visuals after one second. Meanwhile the player rises 10
		// units over one second after a one-second delay, and Respawn starts when that move ends.
		StartCoroutine (BadHead());
		Vector3 newPosition = new Vector3 (player.transform.position.x,player.transform.position.y+10);
		player.transform.DOMove (newPosition, 1f).SetEase(Ease.Linear).SetDelay(1f).OnComplete (() => 
			{
			StartCoroutine(Respawn());
		});
		}
		}
	}

		IEnumerator BadHead()
		{
		yield return new WaitForSeconds(1f);
		player.transform.GetChild(1).gameObject.SetActive(true);
		player.transform.GetChild(0).gameObject.SetActive(false);
		}

		IEnumerator Respawn()
		{
		// Waits two more seconds, then undoes the changes made by ObjectsCollision and BadHead and
		// moves the player to the recorded respawn point.
		yield return new WaitForSeconds(2f);
		cam.follow = true;
		canClick = true;
		player.GetComponent<PolygonCollider2D> ().enabled = true;
		player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		player.transform.GetChild(1).gameObject.SetActive(false);
		player.transform.GetChild(0).gameObject.SetActive(true);
		player.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.SetActive(true);
		player.transform.GetChild(0).gameObject.transform.GetChild(2).gameObject.SetActive(false);
		player.transform.position = reSpawnPositions[respawnIndex].transform.position;
		}


	void Update ()
	{
		// Pushes the player away from the click, because the force points from the click to the
		// player. The vector is normalized, so the force equals speed whatever the distance; for
		// example, a click left of the player pushes it right.
		if(Input.GetMouseButtonDown(0) && canClick)
		{
			var screenPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Matching the player's z keeps the push direction in the 2D plane.
			screenPosition.z = player.transform.position.z;

			directionVector = player.transform.position - screenPosition;
			player.GetComponent<Rigidbody2D>().AddForce(directionVector.normalized * speed);
			Instantiate(steamEffect, screenPosition, Quaternion.identity);
		}
	}
}
