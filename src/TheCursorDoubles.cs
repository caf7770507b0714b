/*
 * Each frame, moves this object to the mouse's world position shifted back by xAngle and yAngle,
 * with z forced to zero.
 */
using UnityEngine;
using SelbeRio.Common;

public class TheCursorDoubles : MonoBehaviour
{
    private Vector3 mousePosition;
    private Vector3 objPosition;

    public float xAngle;
    public float yAngle;

    void Update()
    {
        mousePosition = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
        objPosition = new Vector3(mousePosition.x - xAngle, mousePosition.y - yAngle, mousePosition.z);

        objPosition.z = 0;

        transform.position = objPosition;
    }
}
