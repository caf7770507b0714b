/*
 * Fixes the generic grid to ColorMoverCell, with a concrete serializable array type used as its
 * storage.
 */
using SelbeRio.GameUtil;
using System;
using UnityEngine;

public class ColorMoverGrid : GridRepGenereic<ColorMoverCell, ColorMoverMultiDimonsionalArray>{
}

[Serializable]
public class ColorMoverMultiDimonsionalArray : SelbeRio.Common.MultiDimensionalArray<ColorMoverCell>{
    public ColorMoverMultiDimonsionalArray(int size) : base(size)
    {
    }
}
