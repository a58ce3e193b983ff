namespace Ellemex.Framework.Toolkit
{
    public interface IStringFilter
    {
        bool Allow(string candidate);

        IStringFilter Clone();
    }
}
