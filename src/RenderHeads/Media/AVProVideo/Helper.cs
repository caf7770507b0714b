using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
	/// <summary>
	/// Describes how an alpha video is packed in the video frame.
	/// </summary>
	public enum AlphaPacking
	{
		/// <summary>
		/// Video is either not packed or it doesn't have an alpha channel.
		/// </summary>
		None,
		/// <summary>
		/// Video is packed with the top half being the color and the bottom being the alpha channel
		/// </summary>
		TopBottom,
		/// <summary>
		/// Video is packed with the left half being the color and the right being the alpha channel
		/// </summary>
		LeftRight,
	}

	/// <summary>
	/// Describes the Stereoscopic packing format of a stereo 3D video.
	/// </summary>
	public enum StereoPacking
	{
		/// <summary>
		/// Video content is mono and not 3D
		/// </summary>
		None,
		/// <summary>
		/// Video is packed with the top half being the left eye and the bottom half being the right eye
		/// </summary>
		TopBottom,
		/// <summary>
		/// Video is packed with the left half being the left eye and the right half being the right eye
		/// </summary>
		LeftRight,
		/// <summary>
		/// Video is packed with arbitrary UV mapping per-eye.  Not all shaders support this layout.
		/// </summary>
		CustomUV,
	}

	/// <summary>
	/// None is 0, so a default ErrorCode means no error. Codes are spaced by 100.
	/// </summary>
	public enum ErrorCode
	{
		None = 0,
		LoadFailed = 100,
		DecodeFailed = 200,
	}

	/// <summary>
	/// Declaration order sets the values 0 to 3, so keep the order if values are stored.
	/// </summary>
	public enum Orientation
	{
		Landscape,
		LandscapeFlipped,
		Portrait,
		PortraitFlipped,
	}

	/// <summary>
	/// Version of Java's MediaPlayer to use when using Android native video player.
	/// </summary>
	public static class Android
	{
		/// <summary>
		/// Values start at 1, so an unset field of this type (0) matches neither MediaPlayer nor
		/// ExoPlayer and must be set explicitly.
		/// </summary>
		public enum VideoApi
		{
			/// <summary>
			/// Uses Android MediaPlayer to play videos
			/// </summary>
			MediaPlayer = 1,
			/// <summary>
			/// [Experimental] Use ExoPlayer library to play videos
			/// </summary>
			ExoPlayer = 2,
		}
	}
}
