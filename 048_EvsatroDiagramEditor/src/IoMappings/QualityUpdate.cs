/*
 * Keeps a global variable list named "IOQualities" in step with the I/O modules of the primary
 * project. It holds one QUALITY array per module, sized by the module's point count, and each
 * module's parameter is pointed at its array. Object add, rename and remove events only set a
 * flag, and the rebuild runs later from the Windows Forms idle event, so a burst of edits leads to
 * a single pass. A pass rewrites the whole list only when the project changed, the list was
 * missing, or the module names differ from those saved last time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CodeBase.Extensions;
using CodeBase.Gvl;
using CodeBase.Helper;
using Crash;
using DeviceBinding;
using DeviceBinding.Mappings;
using Protocols.PreventModification;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.SystemExtentions;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.GVLObject;
using MappingVariableAccessProviderAttribute = CodeBase.Mappings.MappingVariableAccessProviderAttribute;

namespace Evsatro.DiagramEditor.IoMappings
{
    [TypeGuid("{0ce1dd8a-d5ef-47f3-8e7a-abcc4b289a23}")]
    [SystemInterface("Evsatro.DiagramEditor.UpdateIOQualities")]
    public class QualityUpdate : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Set by the object events and cleared by the idle handler just before a rebuild.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private bool _needUpdate;

        /// <summary>
        /// Requested variable names written by the last rebuild, compared against the current scan
        /// to decide whether a rewrite is needed.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private List<string> _lastSavedVariables;
        /// <summary>
        /// Handle of the project last rebuilt; starts at 0, so the first pass for any project
        /// forces a rebuild.
        /// </summary>
        private int _projectHandle;
        /// <summary>
        /// Re-entry guard: while a rebuild runs, a nested call returns at once.
        /// </summary>
        private bool _isUpdating;

        public QualityUpdate()
        {
            _needUpdate = false;
            _lastSavedVariables = new List<string>();
            // The idle handler is attached at construction, while the object-manager events are
            // attached only once all system instances are available.
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
        }

        public void OnAllSystemInstancesAvailable()
        {
            AP.Deps.ObjectMgr.ObjectAdded += OnObjectAdded;
            AP.Deps.ObjectMgr.ObjectRenamed += OnObjectRenamed;
            AP.Deps.ObjectMgr.ObjectRemoved += OnObjectRemoved;
            AP.Deps.DataLocationUpdate.AddDeviceBindingType(typeof(QualityBinding));
        }

        /// <summary>
        /// Yields one entry per device in the category whose device-builder type is ModuleBase,
        /// sorted by variable name; a module named "AI01" gives "QUALITY_AI01" with access name
        /// "IOQualities.QUALITY_AI01".
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        private static List<IOQualityVariable> GetIOQualitiesVariables(int projectHandle, bool loadNumberOfPoints = true)
        {
            IEnumerable<IDeviceObject> allDevices = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 41000);
            List<IOQualityVariable> variables = new List<IOQualityVariable>();
                
            foreach (var item in allDevices)
            {
                if (DeviceBuilder.GetDeviceByName(item.DeviceInfo.Name) is ModuleBase)
                {
                    var variableName = string.Format(CultureInfo.InvariantCulture, "QUALITY_{0}", item.MetaObject.Name);
                    var accessName = string.Join(".", "IOQualities", variableName);
                    int numberOfIOPoints = -1;
                    
                    // When point counts are loaded, a module whose connector lacks the parameter
                    // that SetQualityVariable writes is skipped entirely; without loading, the
                    // count stays -1.
                    if (loadNumberOfPoints)
                    {
                        IConnector connector = item.Connectors.GetConnector("Nexto.CYTATRO");
                        if (!connector.HostParameterSet.Contains(2147487999L))
                        {
                            continue;
                        }

                        string parameterIdPosition = 2231369731L.ToString(CultureInfo.InvariantCulture);
                        // int.Parse throws on a non-numeric value; the count becomes the array's
                        // upper bound plus one.
                        numberOfIOPoints =
                            int.Parse(connector.HostParameterSet[parameterIdPosition].Value, CultureInfo.InvariantCulture);
                    }

                    variables.Add(new IOQualityVariable
                    {
                        ObjectGuid = item.MetaObject.ObjectGuid,
                        VariableName = variableName,
                        AccessName = accessName,
                        NumberOfIOPoints = numberOfIOPoints
                    });
                }
            }

            // Sorting keeps the list's declaration order independent of device enumeration order.
            return variables.OrderBy(kvp => kvp.VariableName).ToList();
        }

        [Obsolete("MULTI-TARGET.")]
        private static void SetQualityVariable(int projectHandle, IOQualityVariable variable)
        {
            IDeviceEditorWrapper wrapper = AP.Deps.DeviceEditorWrapperFactory.Create(projectHandle, variable.ObjectGuid);

            try
            {
                ParameterReference param = new ParameterReference(
                    wrapper.GetDeviceObject(false).GetMasterToolConnector().ConnectorId,
                    2147487999L, null);

                if (!string.Equals(wrapper.GetParameterType(param), "localTypes:TYPE_DATA_LOCATION", StringComparison.Ordinal))
                {
                    return;
                }

                MappingVariableAccessProviderAttribute attribute = new MappingVariableAccessProviderAttribute();

                // Writes only when the stored access name differs, so an unchanged module is not
                // modified.
                if (attribute.GetValue(wrapper, param) as string != variable.AccessName)
                {
                    attribute.SetValue(wrapper, param, variable.AccessName);
                }
            }
            finally
            {
                wrapper.Save(true);
            }
        }

        [Obsolete("MULTI-TARGET.")]
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // The flag is cleared before the rebuild, so objects the rebuild itself adds set it
            // again and cause one more pass, which finds nothing changed when the names match.
            if (_needUpdate)
            {
                _needUpdate = false;
                UpdateIOQualitiesGvl();
            }
        }

        [Obsolete("MULTI-TARGET.")]
        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            _needUpdate = true;
        }

        [Obsolete("MULTI-TARGET.")]
        private void OnObjectRenamed(object sender, ObjectRenamedEventArgs e)
        {
            _needUpdate = true;
        }

        [Obsolete("MULTI-TARGET.")]
        private void OnObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            _needUpdate = true;
        }

        [Obsolete("MULTI-TARGET.")]
        private void UpdateIOQualitiesGvl()
        {
            if (_isUpdating)
            {
                return;
            }

            try
            {
                _isUpdating = true;
                IProject activeProject = AP.Deps.Engine.Projects.PrimaryProject;

                if (activeProject != null)
                {
                    Guid appId = activeProject.ActiveApplication;
                    var nextoPlcDevice = (IDeviceObject5)activeProject.Handle.GetNextoPlcDevice();

                    if (nextoPlcDevice != null && appId != Guid.Empty)
                    {
                        // A different project handle forces a full rewrite, since the saved names
                        // belong to the previous project.
                        bool updateRequired = _projectHandle != activeProject.Handle;

                        if (updateRequired)
                        {
                            _projectHandle = activeProject.Handle;
                        }

                        var gvl = _projectHandle.GetGvl("IOQualities");
                        
                        // A missing list forces a rewrite; it is created only when the local
                        // target settings allow it, otherwise this pass ends with nothing done.
                        if (gvl == null)
                        {
                            updateRequired = true;

                            if (AP.Deps.LocalTargetSettings.ShouldInstallGvlIoQualities(nextoPlcDevice.DeviceIdentificationNoSimulation))
                            {
                                // A fresh guid serves as the key that pairs this Suspend with its
                                // Resume around the creation.
                                var metaObjectHidder = Guid.NewGuid();
                                try
                                {
                                    AP.Deps.PreventObjectModification.Suspend(metaObjectHidder);
                                    gvl = GvlHelper.CreateGvl(_projectHandle, appId, metaObjectHidder, "IOQualities");
                                }
                                finally
                                {
                                    AP.Deps.PreventObjectModification.Resume(metaObjectHidder);
                                }
                            }
                            else
                            {
                                return;
                            }
                        }

                        var variables = GetIOQualitiesVariables(_projectHandle, true);

                        // Update required if the number of variables changed
                        if (!updateRequired)
                        {
                            updateRequired = _lastSavedVariables.Count != variables.Count;
                        }

                        // Update required if not all old variables are on the new list
                        if (!updateRequired)
                        {
                            // Checks only that old names are still present; combined with equal
                            // counts this means the same set, e.g. old {A,B} and new {A,C} have
                            // equal counts but B is missing, so a rebuild runs.
                            var variablesOnlyNames = variables.Select(var => var.VariableName);
                            updateRequired = _lastSavedVariables.Any(var => !variablesOnlyNames.Contains(var));
                        }

                        if (updateRequired)
                        {
                            // Reset before the loop, so if the loop throws partway through, it
                            // holds only the names already written and the next comparison sees a
                            // mismatch.
                            _lastSavedVariables = new List<string>();
                            GvlHelper helper = new GvlHelper();
                            Guid gvlGuid = gvl.MetaObject.ObjectGuid;
                            IPreventObjectModification preventUpdatingReferences =
                                ComponentManager.Singleton.InstanceFactory.GetSystemInstance
                                    <IPreventObjectModification>();
                            // The transaction is opened and reference updates on the list are
                            // suspended before clearing, so the whole list is rewritten as one
                            // change.
                            helper.OpenTransaction(_projectHandle, gvlGuid);
                            preventUpdatingReferences.Suspend(gvlGuid);
                            try
                            {
                                helper.ClearGvl();

                                foreach (IOQualityVariable var in variables)
                                {
                                    // Saves the requested name rather than the name CreateArray
                                    // returns, matching what the next scan produces.
                                    _lastSavedVariables.Add(var.VariableName);
                                    // Bounds run from 0 to count minus 1, e.g. 16 points gives
                                    // indices 0..15.
                                    var dim = new ArrayDimensionPair(0, var.NumberOfIOPoints - 1);
                                    var.VariableName = helper.CreateArray(var.VariableName, "LibDataTypes.QUALITY", dim);
                                    // The access name is rebuilt from the name CreateArray
                                    // returned, so the module parameter points at the variable
                                    // actually created.
                                    var.AccessName = string.Join(".", "IOQualities", var.VariableName);
                                    SetQualityVariable(_projectHandle, var);
                                }
                            }
                            finally
                            {
                                // These two calls run in a finally, so an exception in the loop
                                // still closes the transaction and ends the suspension.
                                helper.CloseTransaction();
                                preventUpdatingReferences.Resume(gvlGuid);
                            }
                        }
                    }
                }
            }
            catch (_3S.ElreVia.UserManagement.PermissionNotGrantedException exception)
            {
                HandleExceptions.ShowCrashReportDialog(exception);
            }
            finally
            {
                // Always cleared, so a failed pass does not block later ones.
                _isUpdating = false;
            }
        }

        /// <summary>
        /// Per-module data carried from the scan into the rebuild.
        /// </summary>
        internal class IOQualityVariable
        {
            public Guid ObjectGuid { get; set; }
            public string VariableName { get; set; }
            public string AccessName { get; set; }
            public int NumberOfIOPoints { get; set; }
        }
    }
}
