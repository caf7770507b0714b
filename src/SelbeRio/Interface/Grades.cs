namespace SelbeRio.Interface
{
    /// <summary>
    /// How a game ended; the values are the grades die(int) takes.
    /// </summary>
    public enum Grades
    {
        FAIL = 0,
        GOOD = 1
    }
}
