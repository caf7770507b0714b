/*
 * Wraps rows of cells filled in through the Inspector and answers neighbour queries either by
 * position or by cell. The cell overloads first locate the cell by a row-major search, then share
 * the same bounds-checked offset helpers, so a cell not in the grid gets false and null back.
 */
using System.Collections.Generic;
using SelbeRio.Common;
using UnityEngine;

namespace SelbeRio.GameUtil
{
    /// <summary>
    /// A grid of cells set up in the scene, row by row: grid[x][y] is row x, column y. Above is the row
    /// before, below the row after, left the column before, right the column after.
    /// </summary>
    public class GridRepGenereic<TCell, TArray> : MonoBehaviour where TCell : class where TArray : MultiDimensionalArray<TCell>
    {
        /// <summary>
        /// Rows may differ in length; every bounds check reads that row's own elements.Length.
        /// </summary>
        public TArray[] cells;

        public int Length
        {
            get { return cells.Length; }
        }

        public TArray this[int x]
        {
            get { return cells[x]; }
        }

        /// <summary>
        /// A public GetEnumerator is enough for foreach to walk the grid row by row, without
        /// implementing IEnumerable.
        /// </summary>
        public IEnumerator<TCell> GetEnumerator()
        {
            foreach (TArray row in cells)
            {
                foreach (TCell cell in row.elements)
                    yield return cell;
            }
        }

        /// <summary>
        /// Picks the row first, then a column within it, so with ragged rows cells of shorter rows
        /// come up more often: rows of 1 and 3 cells give the lone cell a 1/2 chance.
        /// </summary>
        public GridPoint getRandomPoint()
        {
            int x = UnityEngine.Random.Range(0, cells.Length);
            return new GridPoint(x, UnityEngine.Random.Range(0, cells[x].elements.Length));
        }

        public bool hasAbove(GridPoint p) { return has(p, -1, 0); }
        public bool hasBelow(GridPoint p) { return has(p, 1, 0); }
        public bool hasToLeft(GridPoint p) { return has(p, 0, -1); }
        public bool hasToRight(GridPoint p) { return has(p, 0, 1); }
        public TCell getAbove(GridPoint p) { return get(p, -1, 0); }
        public TCell getBelow(GridPoint p) { return get(p, 1, 0); }
        public TCell getToLeft(GridPoint p) { return get(p, 0, -1); }
        public TCell getToRight(GridPoint p) { return get(p, 0, 1); }

        public bool hasAbove(TCell c) { return hasAbove(find(c)); }
        public bool hasBelow(TCell c) { return hasBelow(find(c)); }
        public bool hasToLeft(TCell c) { return hasToLeft(find(c)); }
        public bool hasToRight(TCell c) { return hasToRight(find(c)); }
        public TCell getAbove(TCell c) { return getAbove(find(c)); }
        public TCell getBelow(TCell c) { return getBelow(find(c)); }
        public TCell getToLeft(TCell c) { return getToLeft(find(c)); }
        public TCell getToRight(TCell c) { return getToRight(find(c)); }

        /// <summary>
        /// Example: p=(0,2) with dx=-1 gives x=-1, so false; get relies on this to stay inside the
        /// arrays.
        /// </summary>
        bool has(GridPoint p, int dx, int dy)
        {
            int x = p.x + dx;
            int y = p.y + dy;
            return x >= 0 && x < cells.Length && y >= 0 && y < cells[x].elements.Length;
        }

        TCell get(GridPoint p, int dx, int dy)
        {
            // The second index goes through the row's own indexer, which reads elements.
            return has(p, dx, dy) ? cells[p.x + dx][p.y + dy] : null;
        }

        /// <summary>
        /// Where the cell is; (-1, -1), which has no neighbours, when it is not in the grid.
        /// </summary>
        GridPoint find(TCell cell)
        {
            for (int x = 0; x < cells.Length; x++)
            {
                // Takes the first match, so a cell placed twice is found at its first row-major
                // position.
                int y = System.Array.IndexOf(cells[x].elements, cell);
                if (y >= 0)
                    return new GridPoint(x, y);
            }
            return new GridPoint(-1, -1);
        }
    }
}
