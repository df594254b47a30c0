/*
 * Supplies global variable declarations for the diagnostic bindings defined in this assembly,
 * placing them among either system variables or module variables depending on an OEM customization
 * flag. Both paths share GetDiagnosticVariables. It loads every binding implementing
 * IDeviceDiagnostic from the primary project, rewrites a binding's stored diagnostic variable name
 * when it differs, and yields a declaration for each one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.VarDeclObject;
using CodeBase.DeviceBinding;
using CodeBase.Gvl;
using Protocols.Diagnostic;

namespace Modbus.Server
{
    [TypeGuid("{707ea9f2-8c9b-458c-94a0-3913a23c84d7}")]
    [SystemInterface("Modbus.Server.UpdateDiagnosticVariable")]
    public class UpdateDiagnosticVariable : BaseUpdateDiagnosticVariable
    {
        private static bool IsModuleDiagnostic
        {
            get
            {
                var oemCustomization = ((IEngine3)SystemInstances.Engine).OEMCustomization;
                // A missing key counts as false, so by default the diagnostics are system
                // variables.
                return oemCustomization.HasValue("Modbus.Server", "IsModuleDiagnostic") && oemCustomization.GetBoolValue("Modbus.Server", "IsModuleDiagnostic");
            }
        }

        /// <summary>
        /// This method and GetModuleVariables are complementary: for a given flag value, exactly
        /// one of them returns the diagnostic declarations and the other returns an empty sequence.
        /// </summary>
        public override IEnumerable<IVarDeclaration> GetSystemVariables()
        {
            if (!IsModuleDiagnostic)
            {
                return GetDiagnosticVariables();
            }

            return Enumerable.Empty<IVarDeclaration>();
        }

        public override IEnumerable<IVarDeclaration> GetModuleVariables()
        {
            if (!IsModuleDiagnostic)
            {
                return Enumerable.Empty<IVarDeclaration>();
            }

            return GetDiagnosticVariables();
        }

        public override bool IsUpdateDiagnosticVariable(int projectHandle, Guid objectGuid)
        {
            // Registers every binding type found in this assembly, so any such binding stored
            // under the given object makes the result true.
            var types = DeviceBindingScan.GetTypesFromAssembly(GetType().Assembly);
            var deviceAdapter = new DeviceAdapter();
            deviceAdapter.AddDeviceBindType(types.ToArray());
            return deviceAdapter.LoadDevices(projectHandle, objectGuid).Any();
        }

        private static string GetDiagnosticGvlName()
        {
            // Example: with separate diagnostics and the flag off, the name is System_Diagnostics;
            // with the flag on, it is Module_Diagnostics. Without separation, both cases use
            // Diagnostics.
            if (StoreDiagnosticVariableInstance.IsSeparateDiagnosticVariables)
            {
                if (!IsModuleDiagnostic)
                {
                    return "System_Diagnostics";
                }

                return "Module_Diagnostics";
            }

            return "Diagnostics";
        }

        private IEnumerable<IVarDeclaration> GetDiagnosticVariables()
        {
            var deviceAdapter = new DeviceAdapter();
            var diagnosticType = typeof(IDeviceDiagnostic);
            var types = DeviceBindingScan.GetTypesFromAssembly(GetType().Assembly);
            foreach (var type in types)
            {
                if (diagnosticType.IsAssignableFrom(type))
                {
                    deviceAdapter.AddDeviceBindType(type);
                }
            }

            var project = SystemInstances.Engine.Projects.PrimaryProject;
            var handle = project.Handle;
            // The iterator is lazy, so loading, renaming and saving happen only while the caller
            // enumerates the result, and again on each enumeration.
            var bindings = deviceAdapter.LoadDevices(handle, false, true);
            foreach (var binding in bindings)
            {
                var diagnsticBinding = binding as IDeviceDiagnostic;
                if (diagnsticBinding != null)
                {
                    var guid = project.ActiveApplication;
                    // When the primary project's active application object does not exist, no
                    // binding yields a declaration.
                    if (SystemInstances.ObjectMgr.ExistsObject(handle, guid))
                    {
                        var gvlName = GetDiagnosticGvlName();
                        // For a binding whose meta object is named Srv1, with no separation, the
                        // name becomes Diagnostics.DG_Srv1.
                        var varName = $"DG_{binding.MetaObject.Name}";
                        var diagnosticName = $"{gvlName}.{varName}";

                        var varType = deviceAdapter.GetCustomTag(binding, "DiagnosticVarType");
                        // The comparison is ordinal, so only an exact mismatch triggers the rename
                        // and save, and bindings that already match are not rewritten.
                        if (!diagnsticBinding.DiagnosticVariable.Equals(diagnosticName, StringComparison.Ordinal))
                        {
                            diagnsticBinding.DiagnosticVariable = diagnosticName;
                            deviceAdapter.SaveDevice(binding);
                        }

                        yield return new GvlVarDeclaration(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", gvlName, varName), varType);
                    }
                }
            }
        }
    }
}
