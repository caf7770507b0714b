namespace SelbeRio.Interface.InterfacePlayList
{
    /// <summary>
    /// An entry of the interface play list, named by an IInterfaceActionNameParser.
    /// </summary>
    public class InterfaceAction
    {
    }
}
