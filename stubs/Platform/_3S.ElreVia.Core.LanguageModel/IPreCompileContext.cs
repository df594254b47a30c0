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
    }

    public interface IPreCompileContext12 : IPreCompileContext
    {
        ISignature[] GVLSignatures { get; }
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
    }
}
