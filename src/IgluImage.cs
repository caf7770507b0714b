/*
 * Shows exactly one image object at a time out of nine arrays, chosen by an IcePair that holds an
 * array index and an index within that array. IgluBrick pairs an outline object with an IgluImage.
 * Awake has to fill allImages before activateImage is called, or the lookup has nothing to index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SelbeRio.Localization;
using SelbeRio.Sound;
using SelbeRio.Events;
using SelbeRio.Interface;
using DG.Tweening;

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

    public class IgluBrick : MonoBehaviour
    {
        public GameObject outline;
        public IgluImage image;
    }

public class IgluImage : MonoBehaviour
{
    public GameObject[] A_Images;
    public GameObject[] B_Images;
    public GameObject[] C_Images;
    public GameObject[] F_Images;
    public GameObject[] G_Images;
    public GameObject[] L_Images;
    public GameObject[] M_Images;
    public GameObject[] P_Images;
    public GameObject[] S_Images;

    public List<GameObject[]> allImages = new List<GameObject[]>();
    IcePair currentPair;


    public IcePair CurrentPair
    {
        get { return currentPair;  }
    }

    /// <summary>
    /// The order of these Add calls fixes what letterIndex means: 0 is A_Images, 1 is B_Images, and
    /// so on up to 8 for S_Images.
    /// </summary>
    void Awake()
    {
        allImages.Add(A_Images);
        allImages.Add(B_Images);
        allImages.Add(C_Images);
        allImages.Add(F_Images);
        allImages.Add(G_Images);
        allImages.Add(L_Images);
        allImages.Add(M_Images);
        allImages.Add(P_Images);
        allImages.Add(S_Images);
    }

    /// <summary>
    /// Hides every object in every array, then shows only the one at the pair's two indexes. It
    /// also stores the pair, so CurrentPair always reports the image shown last.
    /// </summary>
    public void activateImage(IcePair pair)
    {
        foreach (GameObject[] list in allImages)
        {
            foreach (GameObject go in list)
            {
                go.SetActive(false);
            }
        }

        allImages[pair.letterIndex][pair.imageIndex].SetActive(true);
        currentPair = pair;
    }
}
