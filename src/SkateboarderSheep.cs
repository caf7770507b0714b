/*
 * Runs a round-based listening quiz: each round plays a spoken clip and shows two word objects
 * from one group, and the player must click the one that matches the clip. Start registers the
 * sounds and click handlers, builds one randomizer over the syllable group indices and one over
 * the word group indices, then calls putQ to set up the first round. A correct click pushes the
 * sheep's board angle further out. Once the good particle effect ends, the game either opens the
 * next round or ends with a good grade. A wrong click costs a life, eases the sheep back toward
 * level and locks out that word, or fails the game at zero lives. StartSkatebording is a tween
 * loop that restarts itself and reads sheepAngle, jumpInAirDistance and stopSheepMovement, which
 * PushSheep and SlowDownSheep change between swings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

using SelbeRio;
using SelbeRio.Visual;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Interface;
using SelbeRio.Common;

using DG.Tweening;



public class SkateboarderSheep : MainGameScript
{
	public LifeHUD lifeHUD;
	public AudioClip goodFX;
	public AudioClip badFX;
	public MultiDimensionalAudioArray[] speechFX;
	public ParticleSystemCleaner goodEffectPrefab;
	public ParticleSystemCleaner badEffectPrefab;
	public GameObject relistenBtn;
	
	/// <summary>
	/// Rounds per game, compared with asked in GoodEffectDone.
	/// </summary>
	public int toAsk = 10;
	/// <summary>
	/// Degrees added to the size of sheepAngle on a correct click and taken off on a wrong one; the
	/// angle is clamped to ±89.
	/// </summary>
	public float angleIncreaseAmount = 13f;
	public float sheepSkateboardingSpeed = 1f;
	
	public ObjectSequence[] words;
	public MultiDimensionalSpriteArray[] wordGroups;
	public byte silabesEndWordsStartIndex = 13; //index in group from the syllabes start. If you have 5 syllables and 5 words...index should be 5
	
	public Transform sheepTransformForCamera;
	public Transform sheepParent;
    	public ObjectSequence sheep;
	public Transform sheepTransform;
	
	public bool canClick;
	
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	/// <summary>
	/// Indexed as [group][element], mirroring speechFX, so a round's prompt is
	/// speechFXClip[currentGroupIndex][goodSequenceIndex].
	/// </summary>
	private SoundClip[][] speechFXClip;
	private AudibleSound reListenSound;
	
	private int asked = 0; //number of questions asked
	
	private int currentGroupIndex; //group index, this is a more internal parameter
	private Randomizer rndSilabeGroup; //randomizer for silabes
	private Randomizer rndWordGroup; //randomizer for words
	
	private int goodWordIndex = 0;
	private int badWordIndex = 0;
	private int goodSequenceIndex;
	
	/// <summary>
	/// -1 means the sheep has not swung yet, so StartSkatebording skips mirroring the angle on the
	/// first swing.
	/// </summary>
	private int lastSheepSequenceIndex = -1;
	private List<ObjectSequence> alreadyClicked;
	
	public float sheepAngle = 0;
	/// <summary>
	/// Extra height of the jump done while the angle sits at ±89; it grows by 1.5 on the first
	/// clamp and by 0.9 on later ones, and each wrong click takes 0.9 off before the angle itself
	/// is reduced.
	/// </summary>
	private float jumpInAirDistance = 0;
    private float sheepParentInitialY;
    
    /// <summary>
    /// Set by SlowDownSheep when the angle reaches 0; the next finished swing then rotates back to
    /// level and ends the loop.
    /// </summary>
    private bool stopSheepMovement;

	
	void Start()
	{
		//Sound setup
		SoundManager.reset();
		sManager=SoundManager.getInstance();
		
		goodFXClip=sManager.addSound(goodFX,"SFX");
		badFXClip=sManager.addSound(badFX,"SFX");

		// One clip array per group, with one clip per element of that group, all registered on the
		// VOICE channel.
		speechFXClip=new SoundClip[speechFX.Length][];
		for(int i=0;i<speechFX.Length;i++){
			speechFXClip[i]=new SoundClip[speechFX[i].elements.Length];
			for(int j=0;j<speechFXClip[i].Length;j++){
				speechFXClip[i][j]=sManager.addSound(speechFX[i][j],"VOICE");
			}
		}
		
		relistenBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;
		
		foreach(ObjectSequence word in words){
			word.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += WordClicked;
		}
		
		//Randomizations
		rndSilabeGroup = new Randomizer(0,silabesEndWordsStartIndex-1,true);
		// Syllable groups get bounds 0 to silabesEndWordsStartIndex-1, and word groups get bounds
		// from that index to the last child of the first word; with the default 13 and 20
		// children, that is 0,12 and 13,19.
		rndWordGroup = new Randomizer(silabesEndWordsStartIndex,words[0].children.Length-1,true);

        // Resting height that every jump rises from and returns to.
        sheepParentInitialY = sheepTransformForCamera.position.y;

		putQ();
	}
	
    //Helper start method for animations
	void StartSkatebording()
	{
        int sheepSequenceIndex = 0;
        // Every swing after the first mirrors the target angle so the sheep rocks to the other
        // side; the sprite is flipped unless the mirrored angle is exactly ±89, since the jump
        // branch already flipped it mid-air.
        if (lastSheepSequenceIndex == -1)
        {
            sheepSequenceIndex = 0;
        }
        else
        {
            sheepAngle *= -1;

            bool needsXFlip = true;
            if (sheepAngle < 0)
            {
                if (sheepAngle == -89f)
                {
                    needsXFlip = false;
                }
            }
            else if (sheepAngle == 89f)
            {
                needsXFlip = false;
            }
            if (needsXFlip)
            {
                sheepTransform.localScale = new Vector3(-1 * sheepTransform.localScale.x, 1, 1);
            }
        }

        // Random.Range with ints excludes the upper bound, so poses 0 to 3 are drawn, retrying
        // until the pose differs from the last one.
        do
        {
            sheepSequenceIndex = UnityEngine.Random.Range(0, 4);
        }
        while (sheepSequenceIndex == lastSheepSequenceIndex);

        lastSheepSequenceIndex = sheepSequenceIndex;
        sheep.setCurrentChildIndex(sheepSequenceIndex);

        Ease sheepEase = Ease.InOutQuad;
        float skateSpeed = sheepSkateboardingSpeed;
        // At the ±89 clamp the swing is linear and takes 0.8 of the normal duration, e.g. 0.8 s
        // when sheepSkateboardingSpeed is 1.
        if(sheepAngle == -89 || sheepAngle == 89)
        {
            sheepEase = Ease.Linear;
            skateSpeed = sheepSkateboardingSpeed * 0.8f;
        }

        //skate board and jump
        sheepParent.DORotate(new Vector3(0, 0, sheepAngle), skateSpeed).SetEase(sheepEase).OnComplete(() =>
        {

            // At the clamp the swing becomes a jump: the sheep rises for jumpTime, flips and
            // changes pose at the top, then falls for jumpTime and restarts the loop.
            if(sheepAngle == -89 || sheepAngle == 89)
            {
                //jump in air
                float jumpTime = sheepSkateboardingSpeed * (0.3f * (jumpInAirDistance * 0.3f));
                // Rise and fall each take speed × 0.3 × (distance × 0.3); with speed 1 and
                // distance 1.5 that is 0.3 × 0.45 = 0.135 s.
                sheepTransformForCamera.DOMoveY(sheepParentInitialY + jumpInAirDistance, jumpTime).SetEase(Ease.OutQuad).OnComplete(()=> 
                {
                    //move in air in the middle of jump
                    sheepTransform.localScale = new Vector3(-1 * sheepTransform.localScale.x, 1, 1);

                    do
                    {
                        sheepSequenceIndex = UnityEngine.Random.Range(0, 4);
                    }
                    while (sheepSequenceIndex == lastSheepSequenceIndex);

                    lastSheepSequenceIndex = sheepSequenceIndex;
                    sheep.setCurrentChildIndex(sheepSequenceIndex);
                });

                //jump back after jumpTime
                sheepTransformForCamera.DOMoveY(sheepParentInitialY, jumpTime).SetDelay(jumpTime).SetEase(Ease.InQuad).OnComplete(StartSkatebording);
            }
            else if (stopSheepMovement)
            {
                // Clears the flag, flips the sprite and rotates back to level, then resets the
                // scale; no new swing is queued, so the next PushSheep from angle 0 starts the
                // loop again.
                stopSheepMovement = false;
                sheepTransform.localScale = new Vector3(-1 * sheepTransform.localScale.x, 1, 1);
                sheepParent.DORotate(new Vector3(0, 0, 0), skateSpeed).SetEase(sheepEase).OnComplete(() =>
                {
                    sheepTransform.localScale = new Vector3(1, 1, 1);
                });
            }
            else
            {
                // The loop continues, and the next call mirrors the angle and swings back.
                StartSkatebording();
            }
        });
    }

	//Click behavior for words
	void WordClicked(ObjectSequence target, MouseEventType type)
	{
		// Only mouse-up counts, only while a round is open, and a word already clicked wrongly
		// this round is ignored until putQ clears alreadyClicked.
		if(type == MouseEventType.UP && canClick && !alreadyClicked.Contains(target)){
			// Position in words, compared with goodWordIndex, which putQ sets to 0 or 1, so only
			// the first two words can be the answer.
			int index = Array.IndexOf(words,target);
			
			if(index == goodWordIndex){
				// Clicks stay locked until GoodEffectDone calls putQ once the particle effect
				// ends.
				canClick = false;
				Debug.Log("GOOD CLICK");
				sManager.Play(goodFXClip);

                PushSheep();

				Instantiate(goodEffectPrefab,target.transform.position,Quaternion.identity).ParticleSystemDone += GoodEffectDone;

			}else{
				Debug.Log ("BAD CLICK");
				Instantiate(badEffectPrefab,target.transform.position,Quaternion.identity);
				sManager.Play(badFXClip);

                // decreaseLifes returns the lives left; at zero or below, the sheep tweens are
                // killed so the swing loop stops before the fail grade.
                if( lifeHUD.decreaseLifes() <= 0)
                {
                    sheepParent.DOKill();
                    sheepTransformForCamera.DOKill();
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(Grades.FAIL);
                }
                else
                {
                   SlowDownSheep();

                   alreadyClicked.Add(target);
				}

			}	
		}
	}

    //pushes sheep towards the target angle
    void PushSheep()
    {
        // From rest, the first push sets a positive angle and starts the loop; while swinging,
        // only the angle changes and the loop applies it on the next swing. Pushing always
        // increases the size of the angle on whichever side it is, e.g. with 13 the seventh push
        // gives 91, which is clamped to 89 and adds jump height.
        if(sheepAngle == 0)
        {
            sheepAngle += angleIncreaseAmount;
            StartSkatebording();

        }
        else if(sheepAngle < 0)
        {
            sheepAngle -= angleIncreaseAmount;
            if(sheepAngle < -89)
            {
                sheepAngle = -89;
                if(jumpInAirDistance == 0)
                {
                    jumpInAirDistance += 1.5f;
                }
                else
                {
                    jumpInAirDistance += 0.9f;
                }
            }
        }
        else 
        {
            sheepAngle += angleIncreaseAmount;
            if (sheepAngle > 89)
            {
                sheepAngle = 89;
                if (jumpInAirDistance == 0)
                {
                    jumpInAirDistance += 1.5f;
                }
                else
                {
                    jumpInAirDistance += 0.9f;
                }
            }
        }


    }


    //slow down sheep towards center
    void SlowDownSheep()
    {
        // A level sheep has nothing to slow.
        if(sheepAngle == 0)
        {
            return;
        }

        // Jump height is worn down first, by 0.9 per wrong click and floored at 0; only then is
        // the angle moved 13 toward zero, e.g. -26 to -13 to 0, where the stop flag is set.
        if(jumpInAirDistance > 0)
        {
            jumpInAirDistance -= 0.9f;
            if(jumpInAirDistance < 0)
            {
                jumpInAirDistance = 0;
            }
        }
        else if(sheepAngle < 0)
        {
            sheepAngle += angleIncreaseAmount;
            if (sheepAngle > 89)
            {
                sheepAngle = 89;
            }
            else if(sheepAngle >= 0)
            {
                sheepAngle = 0;
                stopSheepMovement = true;
            }

        }
        else 
        {
            sheepAngle -= angleIncreaseAmount;
            if (sheepAngle < -89)
            {
                sheepAngle = -89;
            }
            else if (sheepAngle <= 0)
            {
                sheepAngle = 0;
                stopSheepMovement = true;
            }
        }
    }

	//Callback for good effect
	void GoodEffectDone(ParticleSystemEvent target)
	{
		// asked was increased when the answered round began, so the game ends after the toAsk-th
		// correct answer.
		if(asked>=toAsk){
			Debug.Log("END GAME GOOD");
			die(Grades.GOOD);
		}else{
			putQ();
		}
	}

	//Click for relisten
	void RelistenButtonClicked(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.UP && canClick){
			// Replays the round's prompt unless it is still playing; a clip is started only when
			// none has been stored.
			if(reListenSound != null){
				if(! reListenSound.isPlaying){
					reListenSound.Play();
				}
			}else{
				reListenSound = sManager.Play(speechFXClip[currentGroupIndex][goodSequenceIndex]);
			}
		}
	}
	
	//Helper methods for setting up
	void putQ()
	{
		// Counting first makes asked 1 in round one, so rounds 1-4 draw syllable groups and later
		// rounds draw word groups.
		asked++;
		 
		//reset clicked
		alreadyClicked = new List<ObjectSequence>();

        //sequence setup
        if (asked <= 4)
        {
            currentGroupIndex = rndSilabeGroup.getRandom(false);
        }
        else
        {
      	      	currentGroupIndex = rndWordGroup.getRandom(false);
        }

        // A coin flip picks which of the two word slots holds the answer; the other slot shows a
        // distractor.
        goodWordIndex = UnityEngine.Random.value < 0.5f ? 0 : 1;
        badWordIndex = goodWordIndex == 0 ? 1 : 0;

		// All word objects switch to the same group, and wordGroups[slot][group] is the sequence
		// whose child is the item shown in that slot.
		foreach(ObjectSequence word in words){
			word.setCurrentChildIndex(currentGroupIndex);
		}

		// goodSequenceIndex also selects the spoken clip, so each sequence's children must line up
		// by index with that group's speechFX elements.
		goodSequenceIndex = UnityEngine.Random.Range(0,wordGroups[goodWordIndex][currentGroupIndex].children.Length);
		wordGroups[goodWordIndex][currentGroupIndex].setCurrentChildIndex(goodSequenceIndex);

		Debug.Log("Good word index: "+goodWordIndex);
		
		// Stops the previous prompt so it does not overlap the new one.
		if(reListenSound != null && reListenSound.isPlaying){
			reListenSound.Stop();
		}
		reListenSound = sManager.Play(speechFXClip[currentGroupIndex][goodSequenceIndex]);
		
		int badSequenceIndex;
		// Redraws until the distractor differs from the answer, so the distractor's sequence needs
		// at least two children for this loop to finish.
		do{
			badSequenceIndex = UnityEngine.Random.Range(0,wordGroups[badWordIndex][currentGroupIndex].children.Length);
		}while(badSequenceIndex == goodSequenceIndex);
		wordGroups[badWordIndex][currentGroupIndex].setCurrentChildIndex(badSequenceIndex);



		canClick = true;
	}
}
