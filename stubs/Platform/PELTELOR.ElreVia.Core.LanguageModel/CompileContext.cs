// Stand-in for the host platform: the compile context of an application (the signatures compiled for it and a
// scope to evaluate constants in) and an expression typified in a signature, whose constant value it gives.
using System;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    /// <summary>The scope names are looked up in.</summary>
    public interface IScope
    {
    }

    public interface ICompileContext : ICompileContextCommon
    {
        Guid ApplicationGuid { get; }

        ISignature GetSignature(Guid objectGuid);

        /// <summary>The signature of the (qualified) name.</summary>
        ISignature GetSignature(string stName);

        ISignature GetSignatureById(int nSignatureId);
    }

    public interface ICompileContext10 : ICompileContext
    {
        /// <summary>The scope of the application's global names.</summary>
        IScope CreateGlobalIScope();

        /// <summary>The signatures compiled, POUs and global lists, flat.</summary>
        ISignature4[] GetAllSignaturesFlatEx();
    }

    /// <summary>An expression that gives its constant value in a scope.</summary>
    public interface IExpression5 : IExpression
    {
        ILiteralValue Literal(IScope scope);
    }
}
