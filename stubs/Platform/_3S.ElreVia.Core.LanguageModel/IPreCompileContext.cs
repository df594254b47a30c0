// Stand-in for the host platform: what the precompile knows of an application: the signatures of
// its global variable lists.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IPreCompileContext
    {
    }

    public interface IPreCompileContext12 : IPreCompileContext
    {
        ISignature[] GVLSignatures { get; }
    }

    public interface ISignature
    {
        Guid ObjectGuid { get; }

        string Name { get; }
    }
}
