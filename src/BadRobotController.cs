/*
 * Holds a life-bar transform reference for the inspector; it has no behaviour.
 */
using DG.Tweening;
using UnityEngine;

public class BadRobotController : MonoBehaviour {
    public Transform lifeBar;
}
