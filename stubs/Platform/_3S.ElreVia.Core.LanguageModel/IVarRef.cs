// Stand-in for the host platform: the reference to a variable of an application, by its watch
// expression, and the compile context it comes from.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IVarRef
    {
        Guid ApplicationGuid { get; }

        IExpression WatchExpression { get; }

        string Expression { get; }

        /// <summary>Where the variable lies on the device; null when the reference names no variable of the compiled application.</summary>
        IAddressInfo AddressInfo { get; }
    }

    /// <summary>A reference that also names the signature (POU or variable list) its variable is declared in.</summary>
    public interface IVarRef2 : IVarRef
    {
        int SignatureId { get; }
    }

    public interface ICompileContext
    {
        System.Guid ApplicationGuid { get; }

        ICodeGenerator Codegenerator { get; }

        /// <summary>The compiled signature with this id.</summary>
        ISignature GetSignatureById(int nSignatureId);

        /// <summary>The compiled signature of the POU or variable list of the name; null when there is none.</summary>
        ISignature GetSignature(string stName);
    }

    /// <summary>The code generator of a compiled application.</summary>
    public interface ICodeGenerator
    {
        bool MotorolaByteOrder { get; }
    }
}
