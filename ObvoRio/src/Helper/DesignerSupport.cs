/*
 * Offers an Initialize method whose body is empty, so calling it does nothing.
 */
namespace ObvoRio.Helper
{
    public static class DesignerSupport
    {
        public static void Initialize()
        {
        }
    }
}
