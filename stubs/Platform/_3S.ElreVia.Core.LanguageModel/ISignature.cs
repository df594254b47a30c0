// Stand-in for the host platform: the variables of the precompiled declarations (see
// IPreCompileContext.cs for the signatures) and the scope a type size is read in.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    [Flags]
    public enum VarFlag
    {
        None = 0,
        RETAIN = 1,
        PERSISTENT = 2,
        VAR_CONFIG = 4,
        /// <summary>Declared in a VAR_TEMP section.</summary>
        Temp = 8,
        Retain = RETAIN,
        Persistent = PERSISTENT,
        Input = 16,
        Output = 32,
        /// <summary>Declared in a VAR_STAT section.</summary>
        Static = 64,
        Global = 128,
        Constant = 256
    }

    public interface IVariable
    {
        string OrgName { get; }

        IType Type { get; }

        ICompiledType OriginalType { get; }

        IDirectVariable Address { get; }

        ISourcePosition SourcePosition { get; }

        bool HasFlag(VarFlag flag);

        /// <summary>Whether the variable is declared with the flag.</summary>
        bool GetFlag(VarFlag flag);

        string Name { get; }

        /// <summary>The initial value's expression; null without one.</summary>
        IExpression Initial { get; }
    }

    public interface IVariable3 : IVariable
    {
    }

    public interface IScope
    {
    }
}
