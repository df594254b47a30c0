// Stand-in for the host platform: signatures (the declared variables of a POU) and the precompile context.
using System;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IType
    {
        string Name { get; }

        TypeClass Class { get; }
    }

    /// <summary>A REFERENCE TO type.</summary>
    public interface IReferenceType : IType
    {
        IType Base { get; }
    }

    public interface IUserdefType2 : IType
    {
        IExpression NameExpression { get; }
    }

    public interface IVariable
    {
        string Name { get; }
        string OrgName { get; }
        IType Type { get; }
        bool HasFlag(VarFlag flag);
        bool GetFlag(VarFlag flag);

        /// <summary>The direct address (AT ...), or null.</summary>
        IExpression Address { get; }

        /// <summary>The initial value, or null.</summary>
        IExpression Initial { get; }

        ISourcePosition SourcePosition { get; }

        string Comment { get; }

        string[] Attributes { get; }

        bool HasAttribute(string stName);

        string GetAttributeValue(string stName);
    }

    public interface ISignature
    {
        Guid ObjectGuid { get; }

        /// <summary>The signature's id, by which an expression is typified in it.</summary>
        int Id { get; }
        string Name { get; }

        /// <summary>The name as declared.</summary>
        string OrgName { get; }

        /// <summary>The library the signature comes from; empty for the application's own.</summary>
        string LibraryPath { get; }

        /// <summary>The variable at the index in All.</summary>
        IVariable this[int nVariableId] { get; }
        IVariable[] All { get; }
        IVariable[] AllInputs { get; }
        IVariable this[string stName] { get; }

        /// <summary>The messages the declaration gave.</summary>
        Messages.IMessage[] Messages { get; }

        bool HasAttribute(string stName);

        /// <summary>The object the signature's messages go to (that of a method or property: its own).</summary>
        Guid MessageGuid { get; }
    }

    public interface ISignature4 : ISignature
    {
    }

    public interface IPrecompileScope5
    {
    }

    public interface IPreCompileContext
    {
        ISignature GetSignature(Guid objectGuid);
    }

    public interface IPreCompileContext9 : IPreCompileContext
    {
        /// <summary>The signatures of that name.</summary>
        ISignature[] FindSignature(string stName);
    }

    /// <summary>A context over all signatures of its code.</summary>
    public interface ICompileContextCommon
    {
        ISignature[] AllSignatures { get; }
    }

    public interface IPreCompileUtilities6
    {
        /// <summary>Calls the visitor for each variable the exprement reads or writes.</summary>
        void VisitAllVariables(LanguageModelUtilities.IVariableVisitor visitor, ISignature signature, IPreCompileContext context, IExprement exprement);
    }

    public interface IPreCompileUtilities7 : IPreCompileUtilities6
    {
        bool ExpressionHasSideEffects(IExpression expression, ISignature4 signature, IPreCompileContext9 context);
    }

    public interface ICompilerVersionManager6
    {
        bool CompilerVersionGreaterEq(int nMajor, int nMinor, int nServicePack, int nPatch);

        /// <summary>The compiler version the primary project compiles with.</summary>
        System.Version CompilerVersionToUse();

        /// <summary>The version an OEM shows for the internal one, or null where there is no mapping.</summary>
        System.Version MapFromInternalToOEM(System.Version internalVersion);

        event CompilerVersionChangingEventHandler CompilerVersionChanging;

        event CompilerVersionChangedEventHandler CompilerVersionChanged;
    }

    public class CompilerVersionChangedEventArgs : System.EventArgs
    {
        public CompilerVersionChangedEventArgs(System.Version previousVersion, System.Version newVersion)
        {
            PreviousCompilerVersion = previousVersion;
            NewCompilerVersion = newVersion;
        }

        public System.Version PreviousCompilerVersion { get; }

        public System.Version NewCompilerVersion { get; }
    }

    /// <summary>Before the compiler version changes; a handler may refuse the change with an exception.</summary>
    public class CompilerVersionChangingEventArgs : CompilerVersionChangedEventArgs
    {
        public CompilerVersionChangingEventArgs(System.Version previousVersion, System.Version newVersion)
            : base(previousVersion, newVersion)
        {
        }

        public System.Exception Exception { get; private set; }

        public void Cancel(System.Exception exception)
        {
            Exception = exception;
        }
    }

    public delegate void CompilerVersionChangingEventHandler(object sender, CompilerVersionChangingEventArgs e);

    public delegate void CompilerVersionChangedEventHandler(object sender, CompilerVersionChangedEventArgs e);
}
