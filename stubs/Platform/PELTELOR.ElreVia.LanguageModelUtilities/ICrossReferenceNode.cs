// Stand-in for the host platform: cross references (where a variable is used) and the refactoring supporters.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Refactoring;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    [Flags]
    public enum CrossReferenceMatchType
    {
        None = 0,
        FirstDecl = 1,
        Shadowed = 2,
        Exact = 4,
        Simple = 8,
        FullText = 16,
        Start = 32,
        MatchLocalsOnly = 64
    }

    public interface IAccessInfo
    {
        AccessFlag Access { get; }
        ISourcePosition Position { get; }
    }

    public interface ICrossReferenceNode
    {
        string Name { get; }
        long Position { get; }
        short PositionOffset { get; }
        short Length { get; }
        IAccessInfo AccessInfo { get; }
        CrossReferenceMatchType MatchType { get; }
        IVariable Variable { get; }
        string AccessText { get; }
        string AddressText { get; }

        /// <summary>The name as the text at the position spells it.</summary>
        string NameText { get; }
    }

    public interface ICrossReferenceNode2 : ICrossReferenceNode
    {
        bool Shadowed { get; }
        string ShadowedOldText { get; }
        string ShadowedNewText { get; }
    }

    public interface IVariableVisitor
    {
        void visit(IVariableExpression varex, AccessFlag access, IPrecompileScope5 scope);
    }

    public interface ICrossReferenceService4 : ICrossReferenceService2
    {
        /// <summary>The places the variable of the object's signature is declared and used.</summary>
        IList<ICrossReferenceNode> FindReferences(Guid objectGuid, string stVariableName);
    }

    public interface IPrecompileCrossReferenceService2
    {
    }

    public interface ILanguageModelUtilities
    {
    }

    public interface ISupportExternalRefactoring
    {
        bool Supports(Type operation, Type objectType, Type[] embeddedTypes);
    }

    public interface ISupportEmbeddedExternalRefactoring
    {
        bool Supports(Type operation, Type embeddedObjectType);
        bool Perform(RefactoringExecutionPerformerEventArgs refactoringEvent, IEmbeddedObject embeddedObject, ICrossRefCollection crossReferences);
    }

    public interface IProvideDependentRefactorings
    {
    }

    public interface IAutomaticRefactoringOperationDefiner
    {
    }

    public interface IRefactoringLanguageModelProvidingObjectNameChecker
    {
    }
}
