using SelbeRio.Interface.CapitolInterface;
using System;

namespace SelbeRio.Interface.Scorekeeping
{
    /**
     * parse string names into IElements and compute new IElements
     **/
    public interface ISceneNameHandler
    {
        /// <summary>
        /// Returns the numbers encoded in a scene name. contruct builds a name from a chapter and a
        /// game number.
        /// </summary>
        int[] parse(String name);
        string contruct(int cap, int game);
    }
}
