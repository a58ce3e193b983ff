/*
 * Holds string constants for video rendering modes, each a dotted name followed by a braced GUID;
 * the class only groups them and has no behavior.
 */
namespace PlaybackLibrary
{
    internal sealed class VideoRenderingMode
    {
        public const string Free = "NMPC.RenderingMode.Free..{D43F5B11-8F6F-4bd5-B67F-947594732211}";
        public const string SourceSize = "NMPC.RenderingMode.SourceSize..{9687460E-5820-41DB-9251-28205B47D191}";
        public const string SourceSizeFlexible = "NMPC.RenderingMode.SourceSizeFlexible..{484970C7-9736-49B6-95CC-AEEC093D9164}";
        public const string SourceSizeFlexibleFree = "NMPC.RenderingMode.SourceSizeFlexibleFreeAr..{4BDD8DFD-EA33-4320-B3CA-A7045093F887}";
        public const string Stretch = "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}";
        public const string StretchFree = "NMPC.RenderingMode.StretchFreeAr..{41BE1B72-984D-4082-96F8-B9E5FA0D336A}";
        public const string StretchAuto = "NMPC.RenderingMode.StretchAuto..{CAF8B9D2-CED1-4889-83E0-F5E9F608D171}";
        public const string StretchNonlinear = "NMPC.RenderingMode.StretchNonlinear..{DC9A548B-DBF6-4303-9E63-722951A2DEE2}";
        
        /// <summary>
        /// The private constructor and sealed together keep the class from being instantiated or
        /// derived; callers use the constants directly.
        /// </summary>
        private VideoRenderingMode()
        {
        }
    }
}
