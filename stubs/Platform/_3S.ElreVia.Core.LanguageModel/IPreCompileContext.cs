// Stand-in for the host platform: what the precompile knows of an application: the signatures of
// its global variable lists.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IPreCompileContext
    {
        /// <summary>The signatures of all the application's POUs and variable lists.</summary>
        ISignature[] AllSignatures { get; }
    }

    public interface IPreCompileContext12 : IPreCompileContext
    {
        ISignature[] GVLSignatures { get; }
    }

    public interface ISignature
    {
        Guid ObjectGuid { get; }

        string Name { get; }

        IVariable[] All { get; }

        /// <summary>The constant variables of the POU.</summary>
        IVariable[] Constant { get; }

        bool HasAttribute(string stAttribute);

        /// <summary>The kind of POU the signature declares (program, function block, ...).</summary>
        Operator POUType { get; }
    }
}
