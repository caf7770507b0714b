/*
 * Defines action kinds and subkinds with explicit hexadecimal values, plus a parser that turns an
 * InterfaceAction into an IElement.
 */
using SelbeRio.Interface.CapitolInterface;
using UnityEngine.UI;


namespace SelbeRio.Interface.InterfacePlayList
{
    public enum ActionType
    {
        GAME = 0x0000,
        MOVIE = 0x0001,
        JUMPER = 0x0002,
        /// <summary>
        /// NONE is 3 here while ActionSubType.NONE is 0, so the two are not interchangeable as
        /// integers.
        /// </summary>
        NONE = 0x0003
    }

    public enum ActionSubType
    {
        NONE = 0x0000,
        PART = 0x0001,
        GAME_INTRO = 0x0002,
        GAME_DIFICULTY = 0x0003,
        NON_VISUAL = 0x0004,
        NONE_BLOCKING_OUTRO = 0x0005

    }


    /// <summary>
    /// Interface special, his implementation usually is a POST PROCESSOR
    /// </summary>
    public interface IInterfaceActionNameParser
    {
        IElement parse(InterfaceAction action);
    }
}
