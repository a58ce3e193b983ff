/*
 * Holds Keep and Remove as string constants whose text equals the LevelFour member names.
 */
namespace ObvoRio.Helper
{
    public static class ContextOperations
    {
        public const string Keep = "Keep";
        public const string Remove = "Remove";
    }
}
