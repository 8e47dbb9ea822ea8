/*
 * Named run modes for the console, plus an Unknown member.
 */
namespace LDDC.Enums
{
    public enum ConsoleMode
    {
        Full,
        Preparation,
        TestCase,
        RefreshLists,
        Unknown
    }
}
