/*
 * Holds the generation 2017 application entries. Each is a static class whose getter-only
 * properties return the registry subkey and folder, relative to the common root, for one
 * application. GENERATION_id2017, PRODUCT_LINE_Ellemex2017Suite and APPLICATION_id155 are declared
 * partial, so the compiler merges their members with any other declarations of those classes in
 * the assembly into one type. Generation-specific entries nest under the 2017 segment. Ids 155 and
 * 157 and the affiliate entry 176 do not, and their paths match those of earlier generations.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
    internal static partial class ELLEMEX
    {
        public static partial class GENERATION_id2017
        {
            /*================================================================================================================================*/

            public static partial class PRODUCT_LINE_Ellemex2017Suite
            {

                /*------------------------------------------------------------------------------------------------------------------------*/

                /*------------------------------------------------------------------------------------------------------------------------*/

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static partial class APPLICATION_id155
                {
                    /// <summary>
                    /// This declaration holds only subkey and folder. Declaring either name again
                    /// in another part of the partial class would be a compile error.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex Disc2Device";
                    public static string folder { get; } = @"Ellemex Disc2Device";
                }

                public static class APPLICATION_id157
                {
                    /// <summary>
                    /// The same id, name and paths appear in generations 15, 16 and 2016.
                    /// </summary>
                    public static string id { get; } = @"157";
                    public static string name { get; } = @"EllemexInfo";
                    public static string subkey { get; } = @"Ellemex Info";
                    public static string folder { get; } = @"Ellemex Info";
                }

                public static class APPLICATION_id181
                {
                    public static string id { get; } = @"181";
                    public static string name { get; } = @"EllemexBurningROM";
                    /// <summary>
                    /// This name is id 181 in this generation, and the path nests under the 2017
                    /// segment.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex Burning ROM";
                    public static string folder { get; } = @"Ellemex 2017\Ellemex Burning ROM";
                }

                public static class APPLICATION_id182
                {
                    public static string id { get; } = @"182";
                    public static string name { get; } = @"EllemexExpress";
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex Express";
                    public static string folder { get; } = @"Ellemex 2017\Ellemex Express";
                }

                public static class APPLICATION_id186
                {
                    /// <summary>
                    /// Ids are not in ascending order here (186 comes before 184). Lookups go by
                    /// class name, so the order has no effect.
                    /// </summary>
                    public static string id { get; } = @"186";
                    public static string name { get; } = @"EllemexVision";
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex Vision";
                    public static string folder { get; } = @"Ellemex 2017\Ellemex Vision";
                }

                public static class APPLICATION_id184
                {
                    public static string id { get; } = @"184";
                    public static string name { get; } = @"EllemexBurnRights";
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex BurnRights";
                    /// <summary>
                    /// Folder adds a toolkit segment that subkey lacks, so each path has to be read
                    /// from its own property.
                    /// </summary>
                    public static string folder { get; } = @"Ellemex 2017\Ellemex Toolkit\Ellemex BurnRights";
                }

                public static class APPLICATION_id185
                {
                    public static string id { get; } = @"185";
                    public static string name { get; } = @"EllemexLauncher";
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex Launcher";
                    public static string folder { get; } = @"Ellemex 2017\Ellemex Launcher";
                }

                public static class APPLICATION_id188
                {
                    public static string id { get; } = @"188";
                    public static string name { get; } = @"EllemexRescueAgent";
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex Toolkit\Ellemex RescueAgent";
                    /// <summary>
                    /// The toolkit segment appears in both subkey and folder.
                    /// </summary>
                    public static string folder { get; } = @"Ellemex 2017\Ellemex Toolkit\Ellemex RescueAgent";
                }

                public static class APPLICATION_id187
                {
                    public static string id { get; } = @"187";
                    public static string name { get; } = @"EllemexRecode";
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex Recode";
                    public static string folder { get; } = @"Ellemex 2017\Ellemex Recode";
                }

                public static class APPLICATION_id176
                {
                    /// <summary>
                    /// The id, name and paths match the generation 2016 entry of the same class
                    /// name.
                    /// </summary>
                    public static string id { get; } = @"176";
                    public static string name { get; } = @"StashimiStubInstaller";
                    public static string subkey { get; } = @"Affiliate\stashimi";
                    public static string folder { get; } = @"Affiliate\stashimi";
                }

                public static class APPLICATION_id191
                {
                    public static string id { get; } = @"191";
                    public static string name { get; } = @"EllemexMediaHome";
                    /// <summary>
                    /// The subkey equals the folder: the 2017 segment followed by the application
                    /// segment.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex MediaHome";
                    public static string folder { get; } = @"Ellemex 2017\Ellemex MediaHome";
                }

                public static class APPLICATION_id192
                {
                    public static string id { get; } = @"192";
                    public static string name { get; } = @"EllemexBackItUp";
                    /// <summary>
                    /// This name is id 192 here, 126 in generation 12 and 148 in 15.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 2017\Ellemex BackItUp";
                    public static string folder { get; } = @"Ellemex 2017\Ellemex BackItUp";
                }
            }
        }
    }
}
