/*
 * Keeps a global variable list named IOQualities in step with the project's I/O modules, declaring
 * one QUALITY array per module and binding a parameter on each module's master connector to that
 * array. Object add, rename and remove events only raise a flag, and the rebuild runs on the next
 * application idle, so a burst of edits leads to one pass. GetIOQualitiesVariables collects the
 * modules, UpdateIOQualitiesGvl decides whether the list must be rewritten and does so inside a
 * transaction, and SetQualityVariable writes each binding. The idle handler is hooked in the
 * constructor, but the object events are hooked only in OnAllSystemInstancesAvailable.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.IecTasks;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using CodeBase.Mappings;
using Protocols.PreventModification;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using CodeBase.Gvl;
using CodeBase.Helper;
using IPlcLogicObject = _3S.ElreVia.PlcLogicObject.IPlcLogicObject;
using TaskConfig.Commands.TaskHandler;
using _3S.ElreVia.Core.Commands;
using CodeBase.Extensions;
using _3S.ElreVia.OnlineCommands;
using Protocols.DataLocation;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using System.Linq;
using Evsatro.Devices.Configurations.Helpers;
using System.Globalization;

namespace Evsatro.DiagramEditor.Plugin.IoMappings
{
    [TypeGuid("{0ce1dd8a-d5ef-47f3-8e7a-abcc4b289a23}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.UpdateIOQualities")]
    public class QualityUpdate : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Set by the object event handlers and cleared by OnApplicationIdle just before a rebuild.
        /// </summary>
        private bool _needUpdate;
        /// <summary>
        /// Variable names written in the last rebuild, compared with a fresh scan to see whether
        /// the list changed.
        /// </summary>
        private List<string> _lastSavedVariables;
        /// <summary>
        /// Handle of the project last rebuilt; it starts at zero, so the first pass on any other
        /// primary project handle forces a full rewrite.
        /// </summary>
        private int _projectHandle;

        #region Classes

        /// <summary>
        /// One module's entry: the device object to bind, the GVL variable name, its dotted access
        /// path and the array length.
        /// </summary>
        internal class IOQualityVariable
        {
            public Guid ObjectGuid { get; set; }

            public string VariableName { get; set; }

            public string AccessName { get; set; }

            /// <summary>
            /// Stays -1 when the count is not loaded.
            /// </summary>
            public int NumberOfIOPoints { get; set; }
        }

        #endregion

        // Constructor ------------------------------------------------------------
        public QualityUpdate() : base()
        {
            this._needUpdate = false;
            this._lastSavedVariables = new List<string>();
            Application.Idle += new EventHandler(OnApplicationIdle);
        }

        // implements ISystemInstanceRequiresInitialization:OnAllSystemInstancesAvailable()
        public void OnAllSystemInstancesAvailable()
        {
            ObjectMgr.ObjectAdded += new ObjectEventHandler(OnObjectAdded);
            ObjectMgr.ObjectRenamed += new ObjectRenamedEventHandler(OnObjectRenamed);
            ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(OnObjectRemoved);

            // Registers QualityBinding with the data location service so it treats this binding
            // type as a device binding.
            ComponentManager.Singleton.GetSystemInstance<IDataLocationUpdate>().AddDeviceBindingType(typeof(QualityBinding));
        }

        #region Private methods

        /// <summary>
        /// Returns the modules in category 41000 that DeviceBuilder resolves to a ModuleBase,
        /// sorted by variable name so the GVL is written in a stable order.
        /// </summary>
        internal static List<IOQualityVariable> GetIOQualitiesVariables(int projectHandle, bool loadNumberOfPoints=true)
        {
            var variables = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 41000);
            List<IOQualityVariable> diagnosticVariables = new List<IOQualityVariable>();
            foreach (var device in variables)
            {
                // Lookup is by device type name; devices in the category that are not modules get
                // no quality variable.
                if (DeviceBuilder.GetDeviceByName(device.DeviceInfo.Name) is ModuleBase)
                {
                    // A module named AI01 yields QUALITY_AI01, accessed as
                    // IOQualities.QUALITY_AI01.
                    var variableName = string.Format(CultureInfo.InvariantCulture, "QUALITY_{0}", device.MetaObject.Name);
                    var accessName = string.Join(".", "IOQualities", variableName);
                    
                    var numberOfPoints = -1;
                    if (loadNumberOfPoints)
                    {
                        var connectorMaster = device.Connectors.GetConnector("Nexto.CYTATRO");
                        // Modules whose master connector lacks parameter 2147487999 are left out
                        // of the result entirely, not just given -1.
                        if(!connectorMaster.HostParameterSet.Contains(2147487999L))
                        {
                            continue;
                        }

                        // The host parameter set is indexed by the decimal text of the id; the
                        // value is parsed as an invariant integer and throws if it is not one.
                        string key = 2231369731L.ToString(CultureInfo.InvariantCulture);
                        numberOfPoints = int.Parse(connectorMaster.HostParameterSet[key].Value, CultureInfo.InvariantCulture);
                    }

                    diagnosticVariables.Add(new IOQualityVariable {ObjectGuid = device.MetaObject.ObjectGuid , VariableName = variableName, AccessName = accessName,
                        NumberOfIOPoints = numberOfPoints});
                }
            }
            // sort the result
            diagnosticVariables = diagnosticVariables.OrderBy(kvp => kvp.VariableName).ToList();

            return diagnosticVariables;
        }

        /// <summary>
        /// Points the data location parameter 2147487999 on the module's master tool connector at
        /// the variable's access path.
        /// </summary>
        private static void SetQualityVariable(int projectHandle, IOQualityVariable variable)
        {
            DeviceEditorWrapper deviceEditor = new DeviceEditorWrapper(projectHandle, variable.ObjectGuid);

            try
            {
                // connect updates with the Master ToolConnector.
                IConnector masterConnector = ParameterHelper.GetMasterToolConnector(deviceEditor.GetDeviceObject(false));
                var parameterReference = new ParameterReference(
                    deviceEditor.ProjectHandle,
                    deviceEditor.ObjectGuid,
                    masterConnector.ConnectorId,
                    2147487999L,
                    null);

                // Only parameters of the data location type take a mapping; any other type leaves
                // the device unchanged apart from the save.
                if (string.Equals(deviceEditor.GetParameterType(parameterReference), "localTypes:TYPE_DATA_LOCATION"))
                {
                    // set the data access.
                    MappingVariableAccessProviderAttribute binding = new MappingVariableAccessProviderAttribute();
                    // Writes only when the stored path differs, so an unchanged module is not
                    // modified.
                    if(binding.GetValue(deviceEditor, parameterReference) as string != variable.AccessName)
                    {
                        binding.SetValue(
                            deviceEditor,
                            parameterReference,
                            variable.AccessName,
                            false);
                    }                    
                }
            }
            finally
            {
                // Runs in finally, so the device editor is saved even if finding the connector or
                // writing the binding throws.
                deviceEditor.Save(true);
            }
        }

        private void OnApplicationIdle(object sender, System.EventArgs e)
        {
            if (this._needUpdate)
            {
                // Cleared before the rebuild so that any object event raised while it runs sets
                // the flag again and schedules another pass.
                this._needUpdate = false;
                this.UpdateIOQualitiesGvl();
            }
        }

        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            this._needUpdate = true;
        }

        private void OnObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            this._needUpdate = true;
        }

        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            this._needUpdate = true;
        }

        private void UpdateIOQualitiesGvl()
        {
            // With no primary project, or no Nexto PLC device or active application, nothing is
            // done and the flag stays cleared.
            var primaryProject = (IProject)SystemInstances.Engine.Projects.PrimaryProject;

            if (primaryProject != null)
            {
                var activeApplication = primaryProject.ActiveApplication;
                var nextoPlcDevice = (IDeviceObject5)CoDeSysDeviceHelper.GetNextoPlcDevice(primaryProject.Handle, false);
                if (nextoPlcDevice != null && activeApplication != Guid.Empty)
                {
                    // Switching to a different project forces a rewrite, since the saved names
                    // belong to the previous one.
                    var needVarGvlIoQualitiesFile = _projectHandle != primaryProject.Handle;
                    if (needVarGvlIoQualitiesFile)
                    {
                        _projectHandle = primaryProject.Handle;
                    }
                    
                    var globalvariablelistObject1 = GvlHelper.GetGvl(_projectHandle, "IOQualities");
                    if (globalvariablelistObject1 == null)
                    {
                        needVarGvlIoQualitiesFile = true;
                        // The GVL is created only when the target settings for the PLC allow it;
                        // otherwise the update stops here.
                        if (LocalTargetSettings.ShouldInstallGvlIoQualities(nextoPlcDevice.DeviceIdentificationNoSimulation))
                        {
                            globalvariablelistObject1 = GvlHelper.CreateGvl(_projectHandle, activeApplication, "IOQualities");
                        }
                        else
                        {
                            return;
                        }
                    }

                    var variables = GetIOQualitiesVariables(_projectHandle);

                    // detect if variables have been deleted or added, if not, skip updating
                    if (!needVarGvlIoQualitiesFile)
                    {
                        // A different count means modules were added or removed.
                        needVarGvlIoQualitiesFile = this._lastSavedVariables.Count != variables.Count;
                    }
                    
                    if (!needVarGvlIoQualitiesFile)
                    {
                        var listOfLastVar = variables.Select(var => var.VariableName);
                        // With equal counts, any saved name absent from the new scan means a
                        // rename or a swap of modules.
                        needVarGvlIoQualitiesFile = this._lastSavedVariables.Any(var => !listOfLastVar.Contains(var));
                    }

                    if (needVarGvlIoQualitiesFile)
                    {
                        // Rebuilt from scratch as variables are written, so it always matches the
                        // last written list.
                        this._lastSavedVariables = new List<string>();

                        GvlHelper gvlHelper = new GvlHelper();
                        Guid id = globalvariablelistObject1.MetaObject.ObjectGuid;
                        IPreventObjectModification iPreventObjectModification = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

                        gvlHelper.OpenTransaction(_projectHandle, id);
                        // The transaction is opened before modification protection is suspended,
                        // and the finally block undoes both in reverse order.
                        iPreventObjectModification.Suspend(id);
                        try
                        {
                            // The list is emptied and every array written again, not patched.
                            gvlHelper.ClearGvl();

                            foreach (var variable in variables)
                            {
                                this._lastSavedVariables.Add(variable.VariableName);

                                // Bounds are zero based, so a module with 16 points gets
                                // ARRAY[0..15].
                                var arrayBounds = new[] {new ArrayDimensionPair(0, variable.NumberOfIOPoints - 1)};
                                // CreateArray returns the name it actually declared, and the
                                // access path is rebuilt from that name, while the saved list
                                // keeps the name from the scan.
                                variable.VariableName = gvlHelper.CreateArray(variable.VariableName, "LibDataTypes.QUALITY", arrayBounds);
                                variable.AccessName = string.Join(".", "IOQualities", variable.VariableName);

                                // Each module is saved on its own while the GVL transaction is
                                // still open.
                                SetQualityVariable(this._projectHandle, variable);
                            }
                        }
                        finally
                        {
                            gvlHelper.CloseTransaction();
                            iPreventObjectModification.Resume(id);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
