// Stand-in for the host platform: what the precompile knows of an application: the signatures of
// its global variable lists.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    /// <summary>What every compile context offers: the signatures by object.</summary>
    public interface ICompileContextCommon
    {
        /// <summary>The signature of the POU or variable list; null when the context has none.</summary>
        ISignature GetSignature(Guid objectGuid);
    }

    public interface IPreCompileContext : ICompileContextCommon
    {
        /// <summary>The signatures of all the application's POUs and variable lists.</summary>
        ISignature[] AllSignatures { get; }

        /// <summary>The signature of the POU, type or variable list of the name; null when the context has none.</summary>
        ISignature GetSignature(string name);

        ISignature[] GVLSignatures { get; }

        /// <summary>A scope to look names up from the object (a POU or variable list) in.</summary>
        IPreCompileScope CreatePrecompileScope(Guid objectGuid);
    }

    public interface IPreCompileContext12 : IPreCompileContext
    {
    }

    public interface IPreCompileScope
    {
        /// <summary>The signature of the global POU, type or variable list of the name; null when there is none.</summary>
        ISignature FindSignatureGlobal(string name);
    }

    public interface ISignature
    {
        Guid ObjectGuid { get; }

        string Name { get; }

        /// <summary>The name as it is written in the declaration.</summary>
        string OrgName { get; }

        /// <summary>The id the compiler's messages about the signature carry.</summary>
        Guid MessageGuid { get; }

        IVariable[] All { get; }

        /// <summary>The constant variables of the POU.</summary>
        IVariable[] Constant { get; }

        bool HasAttribute(string stAttribute);

        /// <summary>The kind of POU the signature declares (program, function block, ...).</summary>
        Operator POUType { get; }

        bool GetFlag(SignatureFlag flag);
    }
}
