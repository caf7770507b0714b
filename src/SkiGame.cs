/*
 * Runs a ski round in which any trigger the skier enters, other than the close button, counts as a
 * wrong flag. A wrong flag shows the bad effect, plays the bad sound and costs a life, with die(0)
 * at zero lives. Each frame, flags the skier has passed are dropped, and the bar follows the
 * MAIN_MOVER tween. endGameGood stops the skier and calls die(1) when the success effect finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.Sound;
using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.Interface;
using SelbeRio.GameUtil;

public class SkiGame : MainGameScript {

	public LifeHUD lifeHUD;

	public AudioClip goodFX;
	public AudioClip badFX;

	public ParticleSystemCleaner goodEffectPrefab;

	public List<SkiFlag> flags;

	public SkiMover character;

	public ParticleSystemCleaner badEffectPrefab;

	public ScalingBar bar;

	//--------SOUND----------
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	//--------SOUND----------

	void Start () {

		SoundManager.reset();

		sManager = SoundManager.getInstance();

		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		character.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += badFlagHit;
	}

	void badFlagHit(ColliderEventSystem eventTarget, Collider2D other){
		
		if(other.name != "GameCloseButton")
		{
			Instantiate(badEffectPrefab, character.transform.position, Quaternion.identity);

			sManager.Play(badFXClip);

			Debug.Log("Wrong direction! (" + other.transform.parent.name + ")");

			if (lifeHUD.decreaseLifes () <= 0) 
			{
				character.canMove = false;
				Debug.Log ("END GAME BAD");
				die (0);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if(!character.canMove){
			return;
		}

		// Removal happens in a second loop because a List can't be changed while foreach walks it.
		List<SkiFlag> toRemove = new List<SkiFlag>();

		foreach(var flag in flags){
			// A flag at or above the skier's y counts as passed. Disabling its active arrow's
			// collider keeps a later touch from costing a life.
			if(flag.transform.position.y >= character.transform.position.y){
				flag.getCurrentFlagCollider().enabled = false;
				toRemove.Add(flag);
			}
		}

		foreach(var flag in toRemove){
			flags.Remove(flag);
		}

		// Frames with no MAIN_MOVER tween leave the bar unchanged. A tween half done shows 50.
		if (DOTween.TweensById ("MAIN_MOVER") != null && (DOTween.TweensById ("MAIN_MOVER").Count > 0)) {
			bar.precentage = DOTween.TweensById ("MAIN_MOVER") [0].ElapsedPercentage () * 100f;
		}
	}

	public void endGameGood(){
		character.canMove = false;

		sManager.Play(goodFXClip);

		Instantiate(goodEffectPrefab, character.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
	}

	void GoodEffectDone(ParticleSystemEvent target)
    {
		Debug.Log("end game good!");
		die(1);
    }
}
