// Stand-in for the host platform: the language model manager that tells when the signature of a
// POU, type or variable list is inserted, changed or deleted.
namespace _3S.ElreVia.Core.LanguageModel
{
    public delegate void SignatureChangedEventHandler(object sender, SignatureChangedEventArgs e);

    public class SignatureChangedEventArgs : System.EventArgs
    {
    }

    public interface ILanguageModelManager21 : ILanguageModelManager17
    {
        event SignatureChangedEventHandler SignatureInserted;

        event SignatureChangedEventHandler SignatureChanged;

        event SignatureChangedEventHandler SignatureDeleted;

        IPreCompileContext GetPrecompileContext(System.Guid applicationGuid);

        void ClearDownloadContext(System.Guid applicationGuid);
    }
}
