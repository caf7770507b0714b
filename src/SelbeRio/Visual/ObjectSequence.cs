using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>
    /// Shows one of its transform's direct children at a time (e.g. the states of a character, the
    /// digits of a number).
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        [SerializeField]
        int currentChildIndex;

        GameObject[] childObjects;

        /// <summary>
        /// The direct children, found on first use.
        /// </summary>
        public GameObject[] children
        {
            get
            {
                if (childObjects == null)
                {
                    childObjects = new GameObject[transform.childCount];
                    for (int i = 0; i < childObjects.Length; i++)
                        childObjects[i] = transform.GetChild(i).gameObject;
                }
                return childObjects;
            }
        }

        public int CurrentChildIndex
        {
            get { return currentChildIndex; }
        }

        public GameObject CurrentChild
        {
            get { return children[currentChildIndex]; }
        }

        /// <summary>
        /// Shows child index and hides the others.
        /// </summary>
        public void setCurrentChildIndex(int index)
        {
            currentChildIndex = index;
            for (int i = 0; i < children.Length; i++)
                children[i].SetActive(i == index);
        }

        public void setRandomCurrentChildIndex()
        {
            setCurrentChildIndex(UnityEngine.Random.Range(0, children.Length));
        }
    }
}
