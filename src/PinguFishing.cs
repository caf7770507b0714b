/*
 * Runs a fishing loop. A click drops the line; fish are spawned while the line rises and aims at
 * the cursor, and the hook catches fish on contact. Good fish ride the hook up and then move into
 * the basket, while bad fish cost a life and are destroyed. canClick allows one drop-and-rise
 * cycle at a time and reopens after each cycle unless lives run out or the fish target is reached.
 * The cycle moves through Update, StartMovingUp, StopMovingUp, MoveCollectedFishOutOfScreen and
 * PutFishInBag by tween completion callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using DG.Tweening;

public class PinguFishing : MainGameScript {

	public LifeHUD lifeHUD;

	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;

	public ParticleSystemCleaner goodEffectPrefab;
	public ParticleSystemCleaner badEffectPrefab;

	public GameObject fishPrefab;

	public Transform fishingLine;
	public FishingLineController fishingLineController;

	public Transform basket;
	public GameObject hook;
	public ObjectSequence pinguHead;

	public Transform[] spawnPoints;

	public float fishingLineBottomY = 5.64f;
	public float fishingLineMoveTime = 3;

	public int numberOfFishToAsk = 10;
	public bool canClick = false;

	public float maxFishPositionInBasket = 0.4f;

	private float fishingLineStartingYPosition = 0;

	private int fishCollected = 0;

	private List<GameObject> spawnedFish;
	private List<GameObject> collectedFish;

	//Sounds
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip clickFXClip;


	void Start () {

		SoundManager.reset();

		sManager = SoundManager.getInstance();

		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		clickFXClip = sManager.addSound(clickFX, "SFX");

		// Catches are handled in HookTriggeredEntered whenever the hook's trigger event fires.
		hook.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += HookTriggeredEntered;

		// Kept so that every rise brings the line back to where it started.
		fishingLineStartingYPosition = fishingLine.transform.position.y;

		putQ();
	}

	/// <summary>
	/// Only colliders whose name contains "fish" count. The collider is disabled at once so one
	/// fish can't trigger twice. Its parent is taken out of spawnedFish so that DestroyLeftoverFish
	/// will not destroy a fish that was caught.
	/// </summary>
	void HookTriggeredEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		if(!other.name.Contains("fish")) return;

		other.enabled = false;

		Transform fishParent = other.transform.parent;

		if(spawnedFish.Contains(fishParent.gameObject)) spawnedFish.Remove(fishParent.gameObject);

		FishController fishController = fishParent.gameObject.GetComponent<FishController>();
		fishController.StopMoving();

		if(other.name.Contains("good")){
			Debug.Log("GOOD FISH COLLECTED");
			sManager.Play(clickFXClip);

			// Parenting the fish to the hook makes it follow the line up, and a zero localPosition
			// snaps it onto the hook.
			fishParent.parent = eventTarget.transform;

			fishParent.localPosition = Vector3.zero;

			collectedFish.Add(fishParent.gameObject);
		}else{
			Debug.Log("BAD FISH COLLECTED");

			sManager.Play(badFXClip);

			// On the last life the line tween is killed so that no completion callback restarts
			// the cycle, and the round ends with die(0).
			if (lifeHUD.decreaseLifes () <= 0) 
			{
				canClick = false;
				fishingLine.DOKill ();
				Debug.Log ("END GAME BAD");
				die (0);
				return;
			}

			Instantiate(badEffectPrefab, other.transform.position, Quaternion.identity);

			Destroy(fishParent.gameObject);
		}
	}

	/// <summary>
	/// Opens input for the first drop.
	/// </summary>
	void putQ(){
		canClick = true;
	}

	void Update () {
		if(!canClick){
			return;
		}

		if(Input.GetMouseButtonDown(0)){

			canClick = false;
			// The drop takes a fifth of fishingLineMoveTime, e.g. 3 * 0.2 = 0.6 s with the
			// default. StartMovingUp runs when the line lands.
			fishingLine.DOMoveY(fishingLineBottomY, fishingLineMoveTime * 0.2f).SetEase(Ease.Linear).OnComplete(StartMovingUp);
		}
	}

	void StartMovingUp(){

		// Created before GenerateFish so that any catch during the rise has a list to go into.
		collectedFish = new List<GameObject>();

		GenerateFish();

		fishingLineController.canRotate = true;

		fishingLine.DOMoveY(fishingLineStartingYPosition, fishingLineMoveTime).SetEase(Ease.Linear).OnComplete(StopMovingUp);

	}

	/// <summary>
	/// Uses spawn points in pairs (0 and 1, 2 and 3, …), so the array length is expected to be
	/// even. Each pair spawns one fish at a randomly chosen end and passes that end's x first and
	/// the other end's x second to FishInit.
	/// </summary>
	void GenerateFish()
	{
		spawnedFish = new List<GameObject>();

		int i = 0;
		
		while(i < spawnPoints.Length)
		{
			int firstIndex;
			int secondIndex;
			
			// A value at or below 0.5 starts the fish at the even point, and any other value at
			// the odd one.
			if(UnityEngine.Random.value <= 0.5f)
			{
				firstIndex = i;
				secondIndex = i + 1;
			}
			else{
				firstIndex = i + 1;
				secondIndex = i;
			}

			GameObject fish = Instantiate(fishPrefab, spawnPoints[firstIndex].position, Quaternion.identity);

			FishController fishController = fish.GetComponent<FishController>();

			fishController.FishInit(spawnPoints[firstIndex].position.x, spawnPoints[secondIndex].position.x, 2, 5);

			spawnedFish.Add(fish);

			i+=2;
		}
	}

	/// <summary>
	/// Runs once the line is back at its start. It straightens the line for the next drop, removes
	/// uncaught fish and sends any caught fish on.
	/// </summary>
	void StopMovingUp(){
		fishingLineController.canRotate = false;

		fishingLine.rotation = Quaternion.identity;

		DestroyLeftoverFish();

		MoveCollectedFishOutOfScreen();
	}

	void DestroyLeftoverFish()
	{
		if(spawnedFish.Count > 0)
		{
			foreach(var fish in spawnedFish){

				// Tweens are killed before the destroy so none keeps running on a destroyed
				// object.
				fish.transform.DOKill();

				Destroy(fish);
			}

			spawnedFish.Clear();
		}
	}

	void MoveCollectedFishOutOfScreen()
	{
		if(collectedFish.Count > 0)
		{
			// The line lifts to 1.5 above its start over 0.4 s and then calls PutFishInBag. With
			// no catch, the next click is allowed at once.
			fishingLine.DOMoveY(fishingLineStartingYPosition + 1.5f, 0.4f).SetEase(Ease.Linear).OnComplete(PutFishInBag);
		}else{
			canClick = true;
		}
	}

	/// <summary>
	/// The running total sets both the basket height and the win. Example: with numberOfFishToAsk
	/// 10 and maxFishPositionInBasket 0.4, reaching 3 fish sends this catch to local y 3 * 0.4 / 10
	/// = 0.12.
	/// </summary>
	void PutFishInBag()
	{
		fishCollected += collectedFish.Count;

		foreach(var fish in collectedFish){

			fish.transform.parent = basket;
			fish.transform.localPosition = new Vector3(0, fish.transform.localPosition.y, 0);

			fish.transform.DOLocalMoveY(fishCollected * maxFishPositionInBasket / numberOfFishToAsk, 0.4f).SetEase(Ease.Linear);
			fish.transform.DOScale(Vector3.one * 0.6f, 0.4f).SetEase(Ease.Linear);
		}

		collectedFish.Clear();

		// At the target, clicks stay closed and EndGame runs after 0.5 s. Otherwise the line
		// returns after the 0.4 s basket tweens, and then clicks reopen.
		if(fishCollected >= numberOfFishToAsk)
		{
			canClick = false;

			Invoke("EndGame", 0.5f);
		}else{
			fishingLine.DOMoveY(fishingLineStartingYPosition, 0.4f).SetEase(Ease.Linear).SetDelay(0.4f).OnComplete(() => {
				canClick = true;
			});
		}
	}

	/// <summary>
	/// die(1) happens only after the success effect at the basket reports that it is done.
	/// </summary>
	void EndGame()
	{
		sManager.Play(goodFXClip);
		var effect = Instantiate(goodEffectPrefab, basket.position, Quaternion.identity);
		effect.ParticleSystemDone += GoodEffectDone;
	}
	void GoodEffectDone(ParticleSystemEvent target)
    {
		Debug.Log("END GAME GOOD");
		die(1);
    }

}
