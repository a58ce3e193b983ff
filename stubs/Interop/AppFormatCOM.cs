// Stand-in for AppFormatCOM.Interop, the disc-format COM library whose media and application type codes
// ObvoRio/src/Helper/DeviceAdapterExtensions.cs converts by value into DiscMediaType and ApplicationType.
// No caller names a member, so the enums carry the codes only.
namespace AppFormatCOM.Interop
{
    public enum MediaTypes
    {
    }

    public enum AppTypes
    {
    }
}
