// Stand-in for EllemexConfiguration, the maker's module configuration of an installed suite.
// No suite is installed here, so no module has a configured path.
namespace EllemexConfiguration
{
    public static class XMLConfig
    {
        public static bool HasModulePath(string moduleName)
        {
            return false;
        }
    }
}
