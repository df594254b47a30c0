using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeBase.Gvl;
using _3S.ElreVia.VarDeclObject;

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

        /// <summary>
        /// The variables of the list; the plug-ins that give their system and module lists
        /// (<see cref="GetSystemVariables"/>, <see cref="GetModuleVariables"/>) are asked for the
        /// list of that kind.
        /// </summary>
        public virtual IEnumerable<IVarDeclaration> GetVariables(IMetaObjectStub targetStub, DiagnosticKind diagnosticKind, string gvlName)
        {
            return diagnosticKind == DiagnosticKind.System ? GetSystemVariables()
                 : diagnosticKind == DiagnosticKind.Module ? GetModuleVariables()
                 : new IVarDeclaration[0];
        }

        public virtual IEnumerable<IVarDeclaration> GetSystemVariables()
        {
            return new IVarDeclaration[0];
        }

        public virtual IEnumerable<IVarDeclaration> GetModuleVariables()
        {
            return new IVarDeclaration[0];
        }

        /// <summary>Whether the object is a device whose diagnostic variable this instance keeps.</summary>
        public abstract bool IsUpdateDiagnosticVariable(int projectHandle, Guid objectGuid);

        public virtual void OnAllSystemInstancesAvailable()
        {
            StoreDiagnosticVariableInstance.Add(this);
        }
    }
}
