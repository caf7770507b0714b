using DG.Tweening;
using UnityEngine;

/// <summary>
/// A fish that swims back and forth between two x positions.
/// </summary>
public class FishController : MonoBehaviour
{
    /// <summary>
    /// Starts at fromX; each crossing takes a random time between minTime and maxTime seconds.
    /// </summary>
    public void FishInit(float fromX, float toX, int minTime, int maxTime)
    {
        transform.position = new Vector3(fromX, transform.position.y, transform.position.z);
        transform.DOMoveX(toX, Random.Range((float)minTime, maxTime)).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    public void StopMoving()
    {
        transform.DOKill();
    }
}
