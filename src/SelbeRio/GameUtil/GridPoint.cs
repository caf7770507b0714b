namespace SelbeRio.GameUtil
{
    /// <summary>
    /// A cell of a grid: x is the row, y the column.
    /// </summary>
    public struct GridPoint
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
