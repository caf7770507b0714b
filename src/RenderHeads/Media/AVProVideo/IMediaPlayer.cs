namespace RenderHeads.Media.AVProVideo
{
	/// <summary>
	/// A common interface for other devices to communicate with media controllers.
	/// </summary>
	public interface IMediaPlayer
	{
		/// <summary>
		/// Called from Unity OnEnable()
		/// </summary>
		void OnEnable();

		/// <summary>
		/// Called from Unity Update()
		/// </summary>
		void Update();

		/// <summary>
		/// Called from Unity LateUpdate()
		/// </summary>
		void Render();
	}
}
