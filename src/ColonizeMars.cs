/*
 * Runs a level-based counting game. Each level plays a spoken prompt. The player taps left and
 * right robots to toggle them half-transparent, then presses OK. Selection lives only in sprite
 * alpha. A correct answer chains timed steps: robots tween out, StartMovingRobotsBack runs by
 * Invoke, then SpawnBuildings, and a particle callback advances currentLevel or ends with die(1).
 * A wrong answer costs a life and calls die(0) when none remain. currentLevel indexes
 * levelControllers and speechFXClip in parallel.
 */
using UnityEngine;
using UnityEngine.UI;


using SelbeRio.Debug;

using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Visual;
using SelbeRio.GameData;
using SelbeRio.GameUtil;
using SelbeRio.Animations;
using SelbeRio.Sound;
using DG.Tweening;

public class ColonizeMars : MainGameScript
{
	public LifeHUD lifeHUD;
	
	public AudioClip goodFX;
	public AudioClip badFX;
	
	public AudioClip clickFX;
	public AudioClip[] speechFX;
	
	public ParticleSystemCleaner goodEffectPrefab;
	public ParticleSystemCleaner starsEffectPrefab;
	
	public GameObject[] leftRobotsToClick;
	public GameObject[] rightRobotsToClick;
	
	public LevelController[] levelControllers;
	
	public ObjectSequence[] leftRobotsToMove;
	public ObjectSequence[] rightRobotsToMove;
	public Transform leftRobotsParentTransform;
	public Transform rightRobotsParentTransform;
	
	public Transform[] destinations;
	
	public GameObject okButton;
	public GameObject panouSolar;
	public GameObject fanatana;
	public GameObject resetBtn;
	public GameObject relistenBtn;
	
	/// <summary>
	/// Gates robot, reset and OK input; putQ sets it true and a correct answer sets it false until
	/// the next prompt.
	/// </summary>
	public bool canClick = false;
	private int currentLevel = 0;
	
	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;
	SoundClip clickFXClip;
	SoundClip[] speechFXClip;
	/// <summary>
	/// Handle to the current prompt, kept so putQ can stop it and the relisten button can replay
	/// it.
	/// </summary>
	AudibleSound reListenSound;
	
	/// <summary>
	/// Cleared after a wrong answer so repeated OK presses cannot drain lives; RobotClicked sets it
	/// again once the selection changes.
	/// </summary>
	bool canOKButtonBeClicked = true;

	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		clickFXClip = sManager.addSound(clickFX, "SFX");
		
		// speechFX needs at least one entry per level, since putQ and the relisten handler index
		// it with currentLevel.
		speechFXClip = new SoundClip[speechFX.Length];
		for (int i = 0; i < speechFX.Length; i++)
		{
			speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
		}
		
		foreach (GameObject go in leftRobotsToClick)
		{
			MouseEventSystem mouseEventSystem = go.GetOrAddComponent<MouseEventSystem>();
			mouseEventSystem.MouseEvent += RobotClicked;
		}
		
		foreach (GameObject go in rightRobotsToClick)
		{
			MouseEventSystem mouseEventSystem = go.GetOrAddComponent<MouseEventSystem>();
			mouseEventSystem.MouseEvent += RobotClicked;
		}
		
		{
			MouseEventSystem mouseEventSystem = okButton.GetOrAddComponent<MouseEventSystem>();
			mouseEventSystem.MouseEvent += OkButtonClicked;
		}
		{
			MouseEventSystem mouseEventSystem = resetBtn.GetOrAddComponent<MouseEventSystem>();
			mouseEventSystem.MouseEvent += ResetButtonClicked;
		}
		{
			MouseEventSystem mouseEventSystem = relistenBtn.GetOrAddComponent<MouseEventSystem>();
			mouseEventSystem.MouseEvent += RelistenButtonClicked;
		}
		
		putQ();
		
	}
	
	/// <summary>
	/// Responds only on release and, unlike the other handlers, ignores canClick, so the prompt can
	/// be replayed during the robot animations.
	/// </summary>
	private void RelistenButtonClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP)
		{
			if (reListenSound != null)
			{
				// Replays the stored prompt only after it has finished, so repeated presses never
				// restart or stack it.
				if (!reListenSound.isPlaying)
				{
					reListenSound.Play();
				}
			}
			else
			{
				reListenSound = sManager.Play(speechFXClip[currentLevel]);
			}
		}
	}
	
	private void ResetButtonClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP && canClick)
		{
			ResetRobotsToClick();
		}
	}
	
	/// <summary>
	/// Compares the selected count on each side with the level's required count; both must match
	/// exactly.
	/// </summary>
	private void OkButtonClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP && canClick && canOKButtonBeClicked)
		{
			int leftRobotsClicked = GetRobotsClicked(leftRobotsToClick);
			int rightRobotsClicked = GetRobotsClicked(rightRobotsToClick);
			
			// Example: a level asking for 2 left and 0 right passes only with exactly two left
			// robots and no right robots selected.
			if (leftRobotsClicked == levelControllers[currentLevel].leftRobotsNumber &&
					rightRobotsClicked == levelControllers[currentLevel].rightRobotsNumber)
			{
				canClick = false;
				
				Debug.Log("GOOD CLICK");
				
				sManager.Play(goodFXClip);
				StartMovingRobots();
			}
			else
			{
				// The selection is left as it was, so the player can adjust it rather than start
				// over.
				canOKButtonBeClicked = false;
				
				Debug.Log("BAD CLICK");
				
				sManager.Play(badFXClip);
				// decreaseLifes returns the remaining count; at zero or below die(0) is called,
				// otherwise play stays on the same level.
				if (lifeHUD.decreaseLifes() <= 0)
				{
					Debug.Log("END GAME BAD!!!");
										
					die(0);
				}
			}
		}		
	}
	
	/// <summary>
	/// For each side with robots: place the group at its start point, show the first N sequences at
	/// child 0 with the level's X scale and Z rotation, then shrink to half size while moving to
	/// the chosen destination; the MoveSpeed fields serve as tween durations in seconds.
	/// </summary>
	private void StartMovingRobots()
	{
		if (levelControllers[currentLevel].leftRobotsNumber > 0)
		{
			leftRobotsParentTransform.position = levelControllers[currentLevel].leftStartPoint.position;
			for (int i = 0; i < levelControllers[currentLevel].leftRobotsNumber; i++)
			{
				leftRobotsToMove[i].gameObject.SetActive(true);
				leftRobotsToMove[i].setCurrentChildIndex(0);
				leftRobotsToMove[i].transform.localScale = new Vector3(levelControllers[currentLevel].leftRobotsXScale, 1, 1);
			}
			leftRobotsParentTransform.eulerAngles = new Vector3(0, 0, levelControllers[currentLevel].leftRobotsRotation);
			leftRobotsParentTransform.DOScale(0.5f, levelControllers[currentLevel].leftRobotsMoveSpeed).SetEase(Ease.OutQuad);
			leftRobotsParentTransform.DOMove(destinations[levelControllers[currentLevel].leftRobotDestinationIndex].position, levelControllers[currentLevel].leftRobotsMoveSpeed).SetEase(Ease.OutQuad);
		}
		if (levelControllers[currentLevel].rightRobotsNumber > 0)
		{
			rightRobotsParentTransform.position = levelControllers[currentLevel].rightStartPoint.position;
			for (int i = 0; i < levelControllers[currentLevel].rightRobotsNumber; i++)
			{
				rightRobotsToMove[i].gameObject.SetActive(true);
				rightRobotsToMove[i].setCurrentChildIndex(0);
				rightRobotsToMove[i].transform.localScale = new Vector3(levelControllers[currentLevel].rightRobotsXScale, 1, 1);
			}
			rightRobotsParentTransform.eulerAngles = new Vector3(0, 0, levelControllers[currentLevel].rightRobotsRotation);
			rightRobotsParentTransform.DOScale(0.5f, levelControllers[currentLevel].rightRobotsMoveSpeed).SetEase(Ease.OutQuad);
			rightRobotsParentTransform.DOMove(destinations[levelControllers[currentLevel].rightRobotDestinationIndex].position, levelControllers[currentLevel].rightRobotsMoveSpeed).SetEase(Ease.OutQuad);
		}
		// The return waits for the slower side plus half a second; left 2 s and right 3 s
		// schedules it at 3.5 s.
		float longestMoveTime = levelControllers[currentLevel].leftRobotsMoveSpeed;
		if (levelControllers[currentLevel].rightRobotsMoveSpeed > longestMoveTime)
		{
			longestMoveTime = levelControllers[currentLevel].rightRobotsMoveSpeed;
		}
		Invoke("StartMovingRobotsBack", longestMoveTime + 0.5f);
	}
		
	/// <summary>
	/// Switches each shown robot to child (int)type + 2, so type value 1 shows child 3, and tweens
	/// the group back to full size at the return point.
	/// </summary>
	private void StartMovingRobotsBack()
	{
		if (levelControllers[currentLevel].leftRobotsNumber > 0)
		{
			for (int i = 0; i < levelControllers[currentLevel].leftRobotsNumber; i++)
			{
				leftRobotsToMove[i].setCurrentChildIndex((int)levelControllers[currentLevel].leftRobotsType + 2);
				leftRobotsToMove[i].transform.localScale = new Vector3(levelControllers[currentLevel].leftRobotsReturnXScale, 1, 1);
			}
			leftRobotsParentTransform.eulerAngles = new Vector3(0, 0, levelControllers[currentLevel].leftRobotsReturnRotation);
			leftRobotsParentTransform.DOScale(1f, levelControllers[currentLevel].leftRobotsMoveSpeed).SetEase(Ease.InOutQuad);
			leftRobotsParentTransform.DOMove(levelControllers[currentLevel].leftReturnPoint.position, levelControllers[currentLevel].leftRobotsMoveSpeed).SetEase(Ease.InOutQuad);

			// Only at level index 4 are panouSolar and fanatana shown during the return, each tied
			// to its side having robots.
			if (currentLevel == 4)
			{
				if (!panouSolar.activeSelf) panouSolar.SetActive(true);
			}
			else
			{
				if (panouSolar.activeSelf) panouSolar.SetActive(false);
			}

		}
		if (levelControllers[currentLevel].rightRobotsNumber > 0)
		{
			for (int i = 0; i < levelControllers[currentLevel].rightRobotsNumber; i++)
			{
				rightRobotsToMove[i].setCurrentChildIndex((int)levelControllers[currentLevel].rightRobotsType + 2);
				rightRobotsToMove[i].transform.localScale = new Vector3(levelControllers[currentLevel].rightRobotsReturnXScale, 1, 1);
			}
			rightRobotsParentTransform.eulerAngles = new Vector3(0, 0, levelControllers[currentLevel].rightRobotsReturnRotation);
			rightRobotsParentTransform.DOScale(1f, levelControllers[currentLevel].rightRobotsMoveSpeed).SetEase(Ease.InOutQuad);
			rightRobotsParentTransform.DOMove(levelControllers[currentLevel].rightReturnPoint.position, levelControllers[currentLevel].rightRobotsMoveSpeed).SetEase(Ease.InOutQuad);

			if (currentLevel == 4)
			{
				if (!fanatana.activeSelf) fanatana.SetActive(true);
			}
			else
			{
				if (fanatana.activeSelf) fanatana.SetActive(false);
			}
		}
		
		float longestMoveTime = levelControllers[currentLevel].leftRobotsMoveSpeed;
		if (levelControllers[currentLevel].rightRobotsMoveSpeed > longestMoveTime)
		{
			longestMoveTime = levelControllers[currentLevel].rightRobotsMoveSpeed;
		}
		// Runs 0.01 s after the slower return tween ends, so the robots are hidden as they arrive.
		Invoke("SpawnBuildings", longestMoveTime + 0.01f);

	}

	/// <summary>
	/// Hides the robots, reveals the level's LevelController object and spawns a good effect at
	/// each return point, even for a side with no robots.
	/// </summary>
	private void SpawnBuildings()
	{

		if (panouSolar.activeSelf) panouSolar.SetActive(false);
		if (fanatana.activeSelf) fanatana.SetActive(false);

		for (int i = 0; i < levelControllers[currentLevel].leftRobotsNumber; i++)
		{
			leftRobotsToMove[i].gameObject.SetActive(false);
		}
		Instantiate(goodEffectPrefab, levelControllers[currentLevel].leftReturnPoint.position, Quaternion.identity);
		for (int i = 0; i < levelControllers[currentLevel].rightRobotsNumber; i++)
		{
			rightRobotsToMove[i].gameObject.SetActive(false);
		}
		levelControllers[currentLevel].gameObject.SetActive(true);
		// Only the right-side effect is subscribed, so its completion alone drives the move to the
		// next level.
		ParticleSystemCleaner particleSystem = Instantiate(goodEffectPrefab, levelControllers[currentLevel].rightReturnPoint.position, Quaternion.identity);
		particleSystem.ParticleSystemDone += GoodEffectDone;
	}

	/// <summary>
	/// Moves to the next level and clears the selection before prompting, or after the last level
	/// plays the stars effect and waits for it.
	/// </summary>
	private void GoodEffectDone(ParticleSystemEvent target)
	{
		currentLevel++;
		if (currentLevel < levelControllers.Length)
		{
			ResetRobotsToClick();
			putQ();
		}
		else
		{
			ParticleSystemCleaner particleSystem = Instantiate(starsEffectPrefab, Vector3.zero, Quaternion.identity);
			particleSystem.ParticleSystemDone += EndGame;
		}
		
	}
	
	private void ResetRobotsToClick()
	{
		foreach (GameObject go in leftRobotsToClick)
		{
			SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer>();
			if (spriteRenderer.color.a != 1)
			{
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
			}
		}
		
		foreach (GameObject go in rightRobotsToClick)
		{
			SpriteRenderer spriteRenderer = go.GetComponent<SpriteRenderer>();
			if (spriteRenderer.color.a != 1)
			{
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
			}
		}
	}
	
	private void EndGame(ParticleSystemEvent target)
	{
		Debug.Log("END GAME GOOD");
		die(1);
	}
	
	/// <summary>
	/// Counts robots whose alpha is anything but exactly 1; RobotClicked only sets 1 or 0.5, so
	/// this is the selected count.
	/// </summary>
	private int GetRobotsClicked(GameObject[] robotsToClick)
	{
		int robotsClicked = 0;
		foreach (GameObject go in robotsToClick)
		{
			if (go.GetComponent<SpriteRenderer>().color.a != 1)
			{
				robotsClicked++;
			}
		}
		return robotsClicked;
	}
	
	/// <summary>
	/// Toggles the clicked robot between alpha 1 and 0.5 with a click sound, and any toggle re-arms
	/// the OK button after a wrong answer.
	/// </summary>
	private void RobotClicked(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP && canClick)
		{
			sManager.Play(clickFXClip);

			SpriteRenderer spriteRenderer = target.GetComponent<SpriteRenderer>();
			if (spriteRenderer.color.a == 1)
			{
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.5f);
			}
			else
			{
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
			}
			
			if (!canOKButtonBeClicked)
			{
				canOKButtonBeClicked = true;
			}
		}
	}
		
	/// <summary>
	/// Plays the current level's prompt and opens input; a prompt still playing from the previous
	/// level is stopped first so two voices never overlap.
	/// </summary>
	private void putQ()
	{
		Debug.Log("Asking for " + levelControllers[currentLevel].leftRobotsNumber + " left robots and " + levelControllers[currentLevel].rightRobotsNumber + " right robots");
		
		if(reListenSound != null && reListenSound.isPlaying){
		   reListenSound.Stop();
		}
		
		reListenSound = sManager.Play(speechFXClip[currentLevel]);
		
		canClick = true;
	}
}
