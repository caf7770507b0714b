using SelbeRio.Common;
using SelbeRio.Visual;

/// <summary>
/// Non-generic subclass so Unity can serialize and show a row of sequences in the Inspector.
/// </summary>
[System.Serializable]
public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
{
    public MultiDimensionalSpriteArray(int size) : base(size)
    {
    }
}
