using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;

/// <summary>
/// The first jellyfish level. It sets up the sounds and holds the lives that the second level
/// (Level2Script) uses.
/// </summary>
public class MeduzaInpulseControll : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public LifeHUD lifeHUD;

    public SoundManager sManager;
    public SoundClip goodFXClip;
    public SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
    }
}
