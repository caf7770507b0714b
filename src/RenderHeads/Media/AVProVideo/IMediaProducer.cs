namespace RenderHeads.Media.AVProVideo
{
	using UnityEngine;

	/// <summary>
	/// A common interface for other devices to read media textures and frame meta-data.
	/// </summary>
	public interface IMediaProducer
	{
		/// <summary>
		/// The number of active textures.
		/// </summary>
		/// <returns>texture count</returns>
		int GetTextureCount();

		/// <summary>
		/// The video texture object.
		/// </summary>
		/// <param name="index">The video texture index, valid between 0 <= textureIndex < GetTextureCount()</param>
		/// <returns>Texture object</returns>
		Texture GetTexture(int index=0);

		/// <summary>
		/// The current frame count, which is incremented each time there is new video texture data available.
		/// </summary>
		/// <returns>frame count</returns>
		int GetTextureFrameCount();

		/// <summary>
		/// The timestamp of the current video frame.
		/// </summary>
		/// <returns></returns>
		long GetTextureTimeStamp();

		/// <summary>
		/// Is the texture vertically flipped.
		/// </summary>
		/// <returns>If true the texture is vertically flipped</returns>
		bool RequiresVerticalFlip();
	}
}
