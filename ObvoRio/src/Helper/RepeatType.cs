/*
 * Off is 0, so an uninitialized value means no repeat; AB, Chapter and Title follow as 1 to 3.
 */
namespace ObvoRio.Helper
{
    public enum RepeatType
    {
        Off,
        AB,
        Chapter,
        Title
    }
}
