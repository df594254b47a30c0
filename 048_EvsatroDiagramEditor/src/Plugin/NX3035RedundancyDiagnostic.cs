/*
 * Supplies one system diagnostic variable declaration, namely this object itself, when the primary
 * project is redundant and its CPU matches the NX3035 identification. In every other case it
 * supplies none. Its IVarDeclaration members are fixed: default scope, empty flags, and no initial
 * value, address or comment.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.VarDeclObject;
using CodeBase;
using Protocols.Diagnostic;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.Plugin
{
    public class NX3035RedundancyDiagnostic : IDiagnosticVariable, IVarDeclaration
    {
        // IVarDeclaration Interface
        public VarDeclarationScope Scope => default(VarDeclarationScope);

        public string Name => "DG_NX3035_REDUNDANCY";

        public string Type => "T_DIAG_REDUNDANCY_1";

        public string InitValue => null;

        public string Address => null;

        public string Comment => null;

        public VarDeclarationFlags Flags => new VarDeclarationFlags();
        // End IVarDeclaration Interface

        public static bool IsNX3035AndRedundancy()
        {
            // When no primary project is open, the method returns false.
            var project = AP.Engine.Projects.PrimaryProject;
            if (project != null && RedundancyHelper.IsRedundant(project.Handle))
            {
                var device = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
                if (DeviceHelper.IsMatch(device, NX3035.DeviceIdentificationId))
                    return true;
            }

            return false;
        }

        // Diagnostic Interface
        public IEnumerable<IVarDeclaration> GetModuleVariables()
        {
            // This diagnostic never contributes module-level variables.
            return new List<IVarDeclaration>();
        }

        public IEnumerable<IVarDeclaration> GetSystemVariables()
        {
            if (!IsNX3035AndRedundancy())
            {
                return new List<IVarDeclaration>();
            }

            // The object itself is the declared variable, so its Name and Type define the
            // generated system variable.
            return new List<IVarDeclaration> { this };
        }
        // End Diagnostic Interface
    }
}
