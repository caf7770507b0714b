namespace SelbeRio.Interface
{
    /// <summary>
    /// Returneaza textul tradus pentru un token
    /// </summary>
    public interface ILanguageTable
    {
        /// <summary>
        /// Callers pass a token key and show the string returned for it.
        /// </summary>
        string getText(string token);
    }
}
