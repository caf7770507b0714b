using SelbeRio.Common;
using UnityEngine;

/// <summary>
/// Non-generic subclass so Unity can serialize and show a row of objects in the Inspector.
/// </summary>
[System.Serializable]
public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
{
    public MultiDimensionalGameObjectArray(int size) : base(size)
    {
    }
}
