// Stand-in for the host platform: the precompiled declarations of an application (signatures of
// its POUs with their variables) and the scope a type size is read in.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    [Flags]
    public enum VarFlag
    {
        None = 0,
        RETAIN = 1,
        PERSISTENT = 2
    }

    public interface IVariable
    {
        string OrgName { get; }

        IType Type { get; }

        ICompiledType OriginalType { get; }

        IDirectVariable Address { get; }

        ISourcePosition SourcePosition { get; }

        bool HasFlag(VarFlag flag);
    }

    public interface ISignature
    {
        Guid ObjectGuid { get; }

        string Name { get; }

        IVariable[] All { get; }

        /// <summary>The constant variables of the POU.</summary>
        IVariable[] Constant { get; }

        bool HasAttribute(string stAttribute);
    }

    public interface IScope
    {
    }

    public interface IPreCompileContext
    {
        ISignature[] AllSignatures { get; }
    }
}
