using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;
using CodeBase.Gvl;
using _3S.ElreVia.VarDeclObject;

namespace Protocols.Diagnostic
{
    /// <summary>A source of diagnostic variables: its declarations of a kind for a PLC, named for the GVL they go to.</summary>
    public interface IDiagnosticVariable
    {
        IEnumerable<IVarDeclaration> GetVariables(IMetaObjectStub targetStub, DiagnosticKind diagnosticKind, string gvlName);
    }
}
