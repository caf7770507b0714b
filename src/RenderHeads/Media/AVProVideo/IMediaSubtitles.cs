namespace RenderHeads.Media.AVProVideo
{
	/// <summary>
	/// A common interface for other devices to control media subtitles.
	/// You must be logged into the Asset Store in the Editor to enable this functionality.
	/// Auto-download of SRT files requires either .NET 3.5 or .NET 4.0 build profile, also iOS will not work due to security restrictions.
	/// </summary>
    public interface IMediaSubtitles
    {
        /// <summary>
        /// Takes the SRT contents as a string, not a file path. Returns whether loading succeeded.
        /// </summary>
        bool LoadSubtitlesSRT(string data);
        int GetSubtitleIndex();
        string GetSubtitleText();
    }
}
