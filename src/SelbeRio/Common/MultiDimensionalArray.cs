namespace SelbeRio.Common
{
    /// <summary>
    /// One row of a two-dimensional array. Unity serializes no generic types, so each element type
    /// gets a non-generic [Serializable] subclass.
    /// </summary>
    [System.Serializable]
    public class MultiDimensionalArray<T>
    {
        public T[] elements;

        public MultiDimensionalArray(int size)
        {
            elements = new T[size];
        }

        public T this[int index]
        {
            get { return elements[index]; }
        }
    }
}
