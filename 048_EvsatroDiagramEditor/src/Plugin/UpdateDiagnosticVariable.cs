/*
 * Keeps device diagnostic variable names in sync and produces the global variable declarations
 * they need. GetSystemVariables loads the device bindings from this assembly that implement
 * IDeviceDiagnostic. It points each one at DG_<device name> in the Diagnostics or
 * System_Diagnostics list, saves the bindings whose name changed, and yields a declaration for
 * each. For DeviceEditorEthercatBinding bindings, it also creates a slave binding and a
 * declaration for every device from GetDescendants, then saves those bindings together.
 * IsUpdateDiagnosticVariable answers per object, based on its device identification type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CodeBase.DeviceBinding;
using CodeBase.Gvl;
using Protocols.Diagnostic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.VarDeclObject;
using Evsatro.DiagramEditor.Plugin.Bindings.EtherCATMaster;
using Evsatro.Devices;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Keeps the variable of the diagnostic structure variable updated.
    /// </summary>
    [TypeGuid("{bf918140-6c13-11e4-9803-0800200c9a66}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.UpdateDiagnosticVariable")]
    public class UpdateDiagnosticVariable : BaseUpdateDiagnosticVariable
    {
        public UpdateDiagnosticVariable()
        {
        }

        /// <summary>
        /// Yields nothing unless the stub's object is a device whose identification Id is "0000
        /// 0001". Otherwise it yields each child on the "Common.Ethercat" parent connector,
        /// followed directly by that child's children of type 65. Being an iterator, it does no
        /// work until it is enumerated.
        /// </summary>
        public static IEnumerable<IDeviceObject> GetDescendants(IMetaObjectStub mos)
        {
            var deviceObj = ObjectMgrHelper.GetObject(mos) as IDeviceObject;
            if (deviceObj != null && deviceObj.DeviceIdentification.Id == "0000 0001")
            {
                IEnumerable<IDeviceObject> slaveDevices = ProfibusRemapping.GetChildren(deviceObj, "Common.Ethercat", ConnectorRole.Parent);
                foreach (var slaveDevice in slaveDevices)
                {
                    yield return slaveDevice;
                    foreach (var childDevice in ProfibusHelper.GetChildren(slaveDevice, 65, ConnectorRole.Parent))
                    {
                        yield return childDevice;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the system variables that need to be stored in global variables.
        /// </summary>
        public override IEnumerable<IVarDeclaration> GetSystemVariables()
        {
            // Registers each binding type from this assembly that implements IDeviceDiagnostic, so
            // that LoadDevices below can create bindings of those types.
            var adapter = new DeviceAdapter();
            var diagnosticDeviceType = typeof(IDeviceDiagnostic);
            foreach (var t in DeviceBindingScan.GetTypesFromAssembly(GetType().Assembly))
            {
                if (diagnosticDeviceType.IsAssignableFrom(t))
                {
                    adapter.AddDeviceBindType(t);
                }
            }
            // The method is an iterator, so this lookup happens on first enumeration.
            // PrimaryProject is used without a null test and must be set at that point.
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            int projectHandle = project.Handle;
            IEnumerable<IDeviceBinding> deviceBindings = adapter.LoadDevices(projectHandle, false, true);
            IDeviceBinding deviceMasterBinding = null;
            foreach (var deviceBinding in deviceBindings)
            {
                var dd = deviceBinding as IDeviceDiagnostic;
                if (dd != null)
                {
                    // This check concerns the active application, not the device. The EtherCAT
                    // branch below lies outside it and runs even when the check fails.
                    Guid objectGuid = project.ActiveApplication;
                    if (SystemInstances.ObjectMgr.ExistsObject(projectHandle, objectGuid))
                    {
                        // For a device named Drive1, this gives System_Diagnostics.DG_Drive1 when
                        // separate diagnostic variables are on, and Diagnostics.DG_Drive1
                        // otherwise.
                        var gvlName = StoreDiagnosticVariableInstance.IsSeparateDiagnosticVariables ? "System_Diagnostics" : "Diagnostics";
                        var varName = string.Format("DG_{0}", deviceBinding.MetaObject.Name);
                        var dgvname = string.Format("{0}.{1}", gvlName, varName);
                        var variableType = adapter.GetCustomTag(deviceBinding, "DiagnosticVarType");
                        // The binding is saved only when its stored name differs in an ordinal
                        // comparison, so unchanged devices are not rewritten on repeated runs.
                        if (!(dd.DiagnosticVariable.Equals(dgvname, StringComparison.Ordinal)))
                        {
                            dd.DiagnosticVariable = dgvname;
                            adapter.SaveDevice(deviceBinding, SaveMode.ObjectFile);
                        }
                        // The slave branch reads DiagnosticVarSlaveType from this binding. When
                        // the application check passes for an EtherCAT binding, it is that same
                        // binding.
                        deviceMasterBinding = deviceBinding;
                        yield return
                            new GvlVarDeclaration(string.Format(
                                CultureInfo.InvariantCulture, "{0}.{1}",
                                gvlName, varName), variableType);
                    }
                    if (deviceBinding is DeviceEditorEthercatBinding)
                    {
                        var mos = SystemInstances.ObjectMgr.GetMetaObjectStub(deviceBinding.MetaObject.ProjectHandle, deviceBinding.MetaObject.ObjectGuid);
                        if (mos != null)
                        {
                            // Materialised first, so the device tree is walked completely before
                            // any slave declaration is yielded.
                            List<IDeviceObject> descendantDevices = GetDescendants(mos).ToList();
                            bool isSeparateDiagnosticVars = StoreDiagnosticVariableInstance.IsSeparateDiagnosticVariables;
                            var gvlName = isSeparateDiagnosticVars ? "System_Diagnostics" : "Diagnostics";
                            var variableType = adapter.GetCustomTag(deviceMasterBinding, "DiagnosticVarSlaveType");
                            var slaveDeviceBindings = new List<IDeviceBinding>();
                            var slaveDeviceAdapter = new DeviceAdapter();

                            foreach (IDeviceObject descendantDevice in descendantDevices)
                            {
                                // Each slave binding is attached to the master's meta object and
                                // carries only the slave's variable name.
                                DeviceEthercatSlaveBinding binding = new DeviceEthercatSlaveBinding();
                                binding.SetDeviceBinding(deviceBinding.MetaObject);

                                var metaObjectStub = descendantDevice.MetaObject as IMetaObjectStub;
                                var slaveDeviceName = metaObjectStub.Name;
                                var varName = string.Format("DG_{0}", slaveDeviceName);
                                var variablesWithType = string.Format("{0}.{1}", gvlName, varName);
                                binding.DiagnosticVariable = variablesWithType;

                                slaveDeviceBindings.Add(binding);

                                yield return new GvlVarDeclaration(
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        "{0}.{1}",
                                        gvlName,
                                        varName),
                                    variableType);
                            }

                            slaveDeviceAdapter.AddDeviceBindType(typeof(DeviceEthercatSlaveBinding));
                            // All slave bindings are saved in one call, but only after the caller
                            // has enumerated every slave declaration. A caller that stops early
                            // never reaches this save.
                            slaveDeviceAdapter.SaveDevices(slaveDeviceBindings, SaveMode.ObjectFile, true);
                        }
                    }
                }
            }
        }

        public override bool IsUpdateDiagnosticVariable(int projectHandle, Guid objectGuid)
        {
            // If several IDeviceProperty entries exist, the last one found sets
            // deviceIdentification.
            var metaObject = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);
            IDeviceIdentification deviceIdentification = null;
            foreach (var prop in metaObject.Properties)
            {
                var deviceProperty = prop as IDeviceProperty;
                if (deviceProperty != null)
                {
                    deviceIdentification = deviceProperty.DeviceIdentification;
                }
            }

            // Special handling for EtherCAT master: use custom binding to support Slave diagnosis.
            if (deviceIdentification != null && deviceIdentification.Type == 64)
            {
                // Type 64 counts only if an adapter registered with every binding type from this
                // assembly can load at least one binding for this object.
                var deviceBindings = DeviceBindingScan.GetTypesFromAssembly(GetType().Assembly);
                var deviceAdapter = new DeviceAdapter();
                deviceAdapter.AddDeviceBindType(deviceBindings.ToArray());
                return deviceAdapter.LoadDevices(projectHandle, objectGuid, false).Any();
            }

            // Standard handling for EtherCAT slave: use StandardDeviceBinding to support general diagnosis.
            if (deviceIdentification != null && deviceIdentification.Type == 65)
            {
                return true;
            }

            // No device property, or any other type, gives false.
            return false;
        }
    }
}
