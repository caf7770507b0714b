using UnityEngine;
using UnityEngine.UI;
using SelbeRio.Localization;
using SelbeRio.Sound;
using SelbeRio.Events;
using SelbeRio.Interface;
using DG.Tweening;

    /// <summary>
    /// A plain pair of indexes: one into letters and one into images.
    /// </summary>
    public class IcePair
    {
		public int letterIndex;
		public int imageIndex;

		public IcePair(int letterIndex, int imageIndex)
		{
			this.letterIndex = letterIndex;
			this.imageIndex = imageIndex;
		}
    }

    /// <summary>
    /// Holds the scene references for one brick: its outline object and its image.
    /// </summary>
    public class IgluBrick : MonoBehaviour
    {
        public GameObject outline;
        public IgluImage image;
    }
