namespace Ellemex.Framework.Toolkit
{
    public interface IEllemexWpfInitializer
    {
        void MergeGlobalDictionaries();

        void OnStartup();

        void OnExit();
    }
}
