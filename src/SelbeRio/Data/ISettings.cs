using UnityEngine;

//All settings types


public enum SettingsType
{
	/// <summary>
	/// Each value names one setting. Listeners of SettingsChanged receive it to learn which setting
	/// changed.
	/// </summary>
	RESOLUTION,
	BACKGROUND_VOLUME,
	SFX_VOLUME,
	VOICE_VOLUME,
    MOVIE_VOLUME,
	QUALITY,
	PLAYED_INTRO,
	OFFLINE_VIDEO,
	GGS_ASK_STATE,
	GGS_AUTO_LOGIN,
	OWNS_FULL_VERSION,
	USED_KEY,
	PROMPT_FOR_UPDATE,
	VERSION,
}


/// <summary>
/// Delegate tot ascut-ul SettingsChanged
/// </summary>
/// <param name="type"></param>
public delegate void SettingsTypeDelegate(SettingsType type);

namespace SelbeRio.Data
{
    /// <summary>
    /// Interfata unui om generica dar terbuie implementata ca Singleton.
    /// </summary>
    public interface ISettings
    {
        float backgroundVolume { get; set; }

        float sfxVolume { get; set; }

        float voiceVolume { get; set; }

        bool OwnsFullVersion { get; set; }

        bool playedIntro { get; set; }

        bool GGSAutoLogin { get; set; }

        //moved from settingsservice
        bool isFullScreen { get; set; }

        Resolution resolution { get; set; }

        int QualityLevel { get; set; }

        /// <summary>
        /// Read-only. Change the level through QualityLevel instead.
        /// </summary>
        string QualityLevelName { get; }

        bool OfflineVideoStorage { get; set; }

        bool promptForUpdate { get; set; }
        bool UsedKeyToActivate { get; set; }

        //added from the video player shit
        float MovieVolume { get; set; }
        /// <summary>
        /// One event covers every setting, so handlers must check the SettingsType they receive.
        /// </summary>
        event SettingsTypeDelegate SettingsChanged;

        Resolution getActualCurrentResolution();
    }
}
