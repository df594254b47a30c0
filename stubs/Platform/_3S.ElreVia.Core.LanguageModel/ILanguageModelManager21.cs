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

        /// <summary>Whether the bytes hold a value of the elementary type.</summary>
        bool CanConvertRaw(byte[] rawValue, IType type, System.Guid applicationGuid, ByteOrder byteOrder);

        /// <summary>The value of the elementary type the bytes hold, read in the byte order.</summary>
        object ConvertRaw(byte[] rawValue, IType type, System.Guid applicationGuid, ByteOrder byteOrder);

        /// <summary>The bytes of the value as the elementary type, in the byte order.</summary>
        byte[] ConvertToRaw(object value, IType type, System.Guid applicationGuid, ByteOrder byteOrder);

        /// <summary>The ids of the application's code and data as last compiled; empty before a compile.</summary>
        void GetCompiledIds(System.Guid applicationGuid, out System.Guid codeId, out System.Guid dataId);

        /// <summary>Whether the object's build property leaves it out of the build.</summary>
        bool IsExcludedFromBuild(int nProjectHandle, System.Guid objectGuid);
    }
}
