namespace Ellemex.Framework.Toolkit
{
    public enum HelpLauncherExceptionReason
    {
        Unknown = 0
    }
}
