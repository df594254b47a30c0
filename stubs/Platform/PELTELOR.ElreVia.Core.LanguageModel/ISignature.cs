// Stand-in for the host platform: signatures (the declared variables of a POU) and the precompile context.
using System;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IType
    {
        string Name { get; }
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
    }

    public interface ISignature
    {
        Guid ObjectGuid { get; }
        string Name { get; }
        IVariable[] All { get; }
        IVariable[] AllInputs { get; }
        IVariable this[string stName] { get; }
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
    }
}
