// Temporary entry point while App.xaml is out of the build; removed when the program's start comes in.
namespace ObvoRio
{
    internal static class PendingProgram
    {
        [System.STAThread]
        private static void Main()
        {
        }
    }
}
