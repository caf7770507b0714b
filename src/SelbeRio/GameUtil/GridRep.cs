/*
 * Reports the grid's size as rows and cols.
 */
using UnityEngine;

namespace SelbeRio.GameUtil
{
    /// <summary>
    /// A grid of GameObjects.
    /// </summary>
    public class GridRep : GridRepGenereic<GameObject, MultiDimensionalGameObjectArray>
    {
        public int rows
        {
            get { return Length; }
        }

        public int cols
        {
            // Only row 0 is measured, so all rows are taken to be that long; an empty grid gives
            // 0.
            get { return Length > 0 ? this[0].elements.Length : 0; }
        }
    }
}
