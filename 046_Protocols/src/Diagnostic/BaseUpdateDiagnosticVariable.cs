using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeBase.Gvl;

namespace Protocols.Diagnostic
{
    /// <summary>
    /// Base of the system instances through which plug-ins give diagnostic variables: once all
    /// system instances exist, the instance adds itself to the diagnostic variable store.
    /// </summary>
    public abstract class BaseUpdateDiagnosticVariable : IDiagnosticVariable, ISystemInstanceRequiresInitialization
    {
        protected static IStoreDiagnosticVariable StoreDiagnosticVariableInstance
        {
            get { return AP.Deps.StoreDiagnosticVariable; }
        }

        public abstract IEnumerable<IVarDeclaration> GetVariables(IMetaObjectStub targetStub, DiagnosticKind diagnosticKind, string gvlName);

        /// <summary>Whether the object is a device whose diagnostic variable this instance keeps.</summary>
        public abstract bool IsUpdateDiagnosticVariable(int projectHandle, Guid objectGuid);

        public virtual void OnAllSystemInstancesAvailable()
        {
            StoreDiagnosticVariableInstance.Add(this);
        }
    }
}
