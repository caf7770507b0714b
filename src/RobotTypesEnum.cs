/*
 * Names five robot types, numbered 0 to 4 in declaration order.
 */
using UnityEngine;


public enum RobotTypesEnum
{
    metal,
    water,
    construction,
    glass,
    microbes
}
