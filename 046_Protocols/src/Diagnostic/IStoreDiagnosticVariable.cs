using System;
using _3S.ElreVia.Core.Objects;

namespace Protocols.Diagnostic
{
    /// <summary>
    /// Collects the diagnostic variables and writes them into the diagnostic GVLs of each PLC
    /// ("System_Diagnostics", "Module_Diagnostics", "Diagnostics").
    /// </summary>
    public interface IStoreDiagnosticVariable
    {
        string[] GetDiagnosticVariablesGvlNamesFrom(IMetaObjectStub referenceStub);

        string GetDiagnosticVariableGvlNameFrom(IMetaObjectStub referenceStub, DiagnosticKind diagnosticKind);

        bool IsSeparateDiagnosticVariablesFrom(IMetaObjectStub referenceStub);

        void Add(IDiagnosticVariable diagnosticVariable);

        [Obsolete("MULTI-TARGET.")]
        void NeedUpdate();

        [Obsolete("MULTI-TARGET.")]
        void Update();

        bool IsGvlDiagnosticVariable(IMetaObjectStub mos);

        [Obsolete("MULTI-TARGET.")]
        void SetIsSeparateDiagnosticVariablesToProject(bool value);

        /// <summary>Whether the primary project's active application keeps the system diagnostics apart.</summary>
        [Obsolete("MULTI-TARGET.")]
        bool IsSeparateDiagnosticVariables { get; }
    }
}
