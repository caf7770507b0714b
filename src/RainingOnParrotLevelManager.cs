/*
 * Builds RainingOnParrot levels one at a time from the levels templates, subscribes to each copy's
 * result and sound events, and plays sounds and takes lives for them. A won level advances
 * currentLevelIndex and a lost one is rebuilt, both after levelDelay; the game ends with die(1)
 * after the last level or die(0) when lives reach zero. canClick gates the replay button between
 * level changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using SelbeRio;
using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.Sound;
using SelbeRio.GameUtil;
using SelbeRio.Interface;

public class RainingOnParrotLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip clickFX;
    public AudioClip goodFX, badFX;
    public RainingOnParrot[] levels;
    public int currentLevelIndex = 0;
    public GameObject replayButton;
    [ReadOnly]
    public RainingOnParrot currentLevel;

    SoundManager sManager;
    SoundClip clickFXClip;
    SoundClip goodFXClip, badFXClip;

    public float levelDelay = 1.0f;
    [ReadOnly]
    public bool canClick = true;
    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;
        addNextLevel();

    }

    void addNextLevel()
    {
        // Passing the last level index ends the game won.
        if (currentLevelIndex >= levels.Length)
        {
            Debug.Log("End game good!");
            this.die(1);
            return;
        }

        // The previous level copy is destroyed along with the items and bullets parented to it.
        if (currentLevel != null)
            Destroy(currentLevel.gameObject);

        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);

        currentLevel.RainingOnParrotLevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        canClick = true;
    }

    /// <summary>
    /// Replay rebuilds the level at the current index; canClick blocks further replays until
    /// addNextLevel sets it again.
    /// </summary>
    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
            if (canClick)
            {
                canClick = false;
                addNextLevel();
            }
    }


    /// <summary>
    /// false keeps the index, so the same level is rebuilt after levelDelay.
    /// </summary>
    private void levelDone(bool loadNextLevel = true)
    {
        sManager.Play(clickFXClip);
        canClick = false;

        if (loadNextLevel)
            currentLevelIndex++;

        Invoke("addNextLevel", levelDelay);
    }

    /// <summary>
    /// Code 1 plays the good sound, 0 plays the bad sound and costs a life, and any other code
    /// plays the click sound.
    /// </summary>
    public void DoSound(int soundType)
    {
        if (soundType == 1)
            sManager.Play(goodFXClip);
        else if (soundType == 0)
        {
            sManager.Play(badFXClip);
            // Only a life count of exactly zero ends the game.
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                if (currentLevel != null)
                {
                    // The lost level goes with its GameObject, and its done event no longer
                    // reaches levelDone, so no further level is built after die.
                    currentLevel.RainingOnParrotLevelDone -= levelDone;
                    Destroy(currentLevel.gameObject);
                    currentLevel = null;
                }
                this.die(0);
            }
        }
        else
            sManager.Play(clickFXClip);
    }

}
