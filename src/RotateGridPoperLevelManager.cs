/*
 * Builds RotateGridPoper levels one at a time from the levels templates and plays their sounds.
 * Each copy's LevelDone event either advances to the next level or rebuilds the current one, and
 * die(1) follows the last level. The replay button rebuilds the current level at any time, since
 * no flag gates it.
 */
using UnityEngine;
using SelbeRio.GameUtil;
using SelbeRio;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;

public class RotateGridPoperLevelManager : SelbeRio.Interface.MainGameScript
{
    public AudioClip popFX;
    public AudioClip clickFX;
    public GameObject replayButton;

    public RotateGridPoper[] levels;
    public int currentLevelIndex;

    SoundManager sManager;
    SoundClip popFXClip;
    SoundClip clickFXClip;

    private RotateGridPoper currentLevel;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        popFXClip = sManager.addSound(popFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        showLevel();
    }

    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            sManager.Play(clickFXClip);
            showLevel();
        }
    }

    void showLevel()
    {
        // The old copy is destroyed before a new one is built, so at most one level exists.
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
            currentLevel = null;
        }

        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.LevelDone += levelDone;
        currentLevel.DoSound += DoSound;

        currentLevel.gameObject.SetActive(true);
    }

    private void levelDone(int index)
    {
        // 0 advances the index; any other value rebuilds the same level.
        if (index == 0)
            currentLevelIndex++;

        if (currentLevelIndex < levels.Length)
            showLevel();
        else
        {
            Debug.Log("End game good!");
            this.die(1);
        }
    }

    /// <summary>
    /// Code 1 plays the pop sound and any other code plays the click sound.
    /// </summary>
    private void DoSound(int soundType)
    {
        if (soundType == 1)
            sManager.Play(popFXClip);
        else
            sManager.Play(clickFXClip);
    }
}
