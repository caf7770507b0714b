/*
 * Inspector data only: horizontal bounds, four Y values, and an active flag for each.
 */
using UnityEngine;

public class Limits : MonoBehaviour {

    public float MinX;
    public float MaxX;
    public float Y_1;
    public float Y_2;
    public float Y_3;
    public float Y_4;
    public bool y_1_active=true;
    public bool y_2_active=true;
    public bool y_3_active=true;
    public bool y_4_active=true;
}
