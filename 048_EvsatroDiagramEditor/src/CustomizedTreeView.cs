/*
 * Customizes the devices navigator tree: it filters which objects appear, greys out disabled
 * Profinet slots and vetoes some device additions. While a document command executes, the
 * navigator gets the shared document filter and no rendering callback; otherwise it gets this
 * class's own callbacks. DevicesFilterCallback applies an ordered sequence of rules to objects in
 * projects with a Nexto PLC. The rules consult configuration options, hidden ancestors, Modbus TCP
 * head rules and the parent chain up to a CPU, and their order decides which rule wins. The
 * constructor subscribes OnObjectAdding, which enforces device uniqueness and a name length limit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DutObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.NavigatorControl;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.TaskConfig;
using CodeBase;
using CodeBase.Extensions;
using CodeObject;
using Evsatro.Devices;
using Evsatro.DiagramEditor.Commands;
using Evsatro.DiagramEditor.DiagnosticsExplorer;
using Evsatro.DiagramEditor.ProfinetSlots;
using Evsatro.DiagramEditor.Specials.ModbusTcpHeads;
using Evsatro.Resources;
using Strings = Evsatro.Resources.Strings;
using Evsatro.Utilities;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor {
    [TypeGuid("{392d7fb8-52e5-4dad-be84-6646799cfecd}")]
    public class CustomizedTreeView : INavigatorControlExtension {
        /// <summary>
        /// Maps an object type to a predicate that decides whether the object is hidden while a
        /// Modbus TCP head works as fieldbus head. The lambdas read the arrays below only when
        /// called, so those arrays are already initialized by then.
        /// </summary>
        private static readonly Dictionary<Type, Func<IMetaObjectStub, bool>> objectsToHideIfModbusHead
            = new Dictionary<Type, Func<IMetaObjectStub, bool>>() {
                {typeof(IDUTObject), (mos) => dutsToHideByModbusHead.Contains(mos.ObjectGuid) },
                {typeof(IFolderObject), (mos) => foldersToHideByModbusHead.Contains(mos.Name) },
                {typeof(IGVLObject), (mos) => gvlsToHideByModbusHead.Contains(mos.Name) },
                {typeof(IPOUObject), (mos) => pousToHideByModbusHead.Contains(mos.Name) },
                {typeof(ILibManObject), (mos) => true },
                {typeof(ITaskConfigObject), (mos) => true },
                {typeof(DiagnosticsExplorerObject), (mos) => true },
            };
        /// <summary>
        /// DUTs are matched by object GUID, while folders, GVLs and POUs in the following arrays
        /// are matched by exact, case-sensitive name.
        /// </summary>
        private static readonly Guid[] dutsToHideByModbusHead = new Guid[] {
            UpdateIoMappings.UnionTypeGuid,
            UpdateIoMappings.BytesStructTypeGuid
        };
        private static readonly string[] foldersToHideByModbusHead = new string[] {
            "SystemPOUs",
            "UserGVLs",
            "UserPOUs"
        };
        private static readonly string[] gvlsToHideByModbusHead = new string[] {
            "IOQualities",
            "Disables",
            "Qualities",
            "ReqDiagnostics"
        };
        private static readonly string[] pousToHideByModbusHead = new string[] {
            "MainPrg",
            "StartPrg",
            "UserPrg",
            Specials.ModbusTcpHeads.Pous.UpdateDigitalIo.pouName
        };


        public CustomizedTreeView() {
            AP.ObjectManager.ObjectAdding += OnObjectAdding;
        }

        public NavigatorControlFilterCallback GetAdditionalFilterCallback(INavigatorControl control) {
            return AP.Deps.CommandMonitor.IsDocumentExecuting
                ? new NavigatorControlFilterCallback(CoDeSysDeviceHelper.DocumentFilterCallBack)
                : new NavigatorControlFilterCallback(DevicesFilterCallback);
        }

        public NavigatorRenderingCallback GetAdditionalRenderingCallback(INavigatorControl control) {
            if (AP.Deps.CommandMonitor.IsDocumentExecuting)
                return null;

            NavigatorRenderingCallback callback = DevicesRenderingCallback;
            return callback;
        }

        #region Filtering
        private static bool DevicesFilterCallback(INavigatorControl control, IMetaObjectStub metaObject, object data) {
            // The ShowAllObjectsInDevicesView option bypasses every rule, including the Profinet
            // slot check further down.
            if (ConfigurationOptions.ShowAllObjectsInDevicesView.Value)
                return true;

            if (metaObject == null)
                return true;

            bool isPlcInTarget = NextoDeviceHelper.HasNextoPlcDevice(metaObject);
            if (isPlcInTarget) {
                // The redundancy configuration object and MainTask are accepted before the hidden
                // and Modbus head checks, so those rules cannot remove them.
                if (metaObject.Name == RedundancyHelper.RedundancyConfigurationObjectName || metaObject.Name == "MainTask")
                    return true;

                // These two objects are shown only while UnlockVisualizationFBInit is set.
                if (metaObject.Name == "FB_Execute_All_VFinit" || metaObject.Name == "GvlVFInit") {
                    if (ConfigurationOptions.UnlockVisualizationFBInit.Value)
                        return true;

                    return false;
                }

                if (IsHidden(metaObject))
                    return false;

                if (IsHiddenByModbusHead(metaObject))
                    return false;

                if (!ShouldAppearInTarget(metaObject))
                    return false;

                if (Devices.ModbusHelper.IsModbusSubmodule(metaObject))
                    return false;

                // Tasks recognized by name follow their own options; each check returns only for
                // its own task kind, so the remaining objects reach the later checks.
                if (IsModbusTask(metaObject))
                    return ConfigurationOptions.ShowModbusTask.Value;

                if (IsConfigurationTask(metaObject))
                    return ConfigurationOptions.ShowConfigurationTask.Value;

                if (IsPidTask(metaObject))
                    return ConfigurationOptions.ShowPidTask.Value;

                // CPU devices are shown only when RedundancyHelper reports them as the primary CPU
                // for this project.
                if (IsCpu(metaObject))
                    return RedundancyHelper.IsPrimaryCpu(metaObject.ProjectHandle, metaObject.ObjectGuid);

                if ((typeof(DiagnosticsExplorerObject).IsAssignableFrom(metaObject.ObjectType)) && CompactPlcHelper.HasCompactCpu(metaObject.ProjectHandle))
                    return false;

                // Only the two special variable programs have an option here; other POUs fall
                // through to the slot check and are shown.
                if (typeof(IPOUObject).IsAssignableFrom(metaObject.ObjectType)) {
                    if (metaObject.Name == "SpecialVariablesPrg" || metaObject.Name == "SpecialVariablesRedundantPrg")
                        return ConfigurationOptions.ShowAndUnlockSpecialVariablesPrg.Value;
                }
            }

            // The Profinet slot check applies with or without a Nexto PLC; only the Hidden state
            // removes a slot, while Disabled is handled in rendering.
            if (typeof(ISlotDeviceObject2).IsAssignableFrom(metaObject.ObjectType)) {
                ProfinetSlotsVisualState visualState = ProfinetSlotsVisualManager.GetSlotVisualState(metaObject);
                if (visualState == ProfinetSlotsVisualState.Hidden)
                    return false;
            }

            return true;
        }

        private static void DevicesRenderingCallback(INavigatorControl control, IMetaObjectStub metaObject, object data, ref string text,
                                   ref Color foreColor, ref Color backColor, ref FontStyle fontStyle, ref Icon[] decoratingIcons) {
            if (metaObject == null)
                return;

            if (typeof(ISlotDeviceObject2).IsAssignableFrom(metaObject.ObjectType)) {
                ProfinetSlotsVisualState visualState = ProfinetSlotsVisualManager.GetSlotVisualState(metaObject);
                // Disabled slots stay visible but are drawn in light gray; other states keep the
                // navigator's colours.
                if (visualState == ProfinetSlotsVisualState.Disabled)
                    foreColor = Color.LightGray;
            }
        }

        private static bool IsModbusTask(IMetaObjectStub metaObject) {
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
                        metaObject.Name.StartsWith("ATModbus", StringComparison.Ordinal);
        }

        private static bool IsConfigurationTask(IMetaObjectStub metaObject) {
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
                        metaObject.Name.Equals("Configuration", StringComparison.Ordinal);
        }

        private static bool IsPidTask(IMetaObjectStub metaObject) {
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
                        metaObject.Name.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal);
        }

        private static bool IsCpu(IMetaObjectStub metaObject) {
            // An object counts as a CPU only when DeviceHelper.IsMatch accepts it for 40065 and
            // its device categories include 43000, the same category that IsBelowCpu looks for.
            if (CodeBase.DeviceHelper.IsMatch(metaObject, 40065)) {
                IDeviceObject deviceObject = metaObject.ToObject<IDeviceObject>();
                return deviceObject != null && DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 43000);
            }

            return false;
        }

        private static bool ShouldAppearInTarget(IMetaObjectStub mos) {
            // A device somewhere below a CPU stays visible only if it owns a connector with the
            // Parent role, is a Profibus or EtherNet/IP module, or carries category 101036.
            // Devices not below a CPU and non-device objects are always shown.
            if (IsBelowCpu(mos) && typeof(IDeviceObject).IsAssignableFrom(mos.ObjectType)) {
                IDeviceObject deviceObject = mos.ToObject<IDeviceObject>();
                if (deviceObject != null) {
                    bool isOutput = false;
                    foreach (IConnector connector in deviceObject.Connectors) {
                        if (connector.ConnectorRole == ConnectorRole.Parent) {
                            isOutput = true;
                            break;
                        }
                    }

                    int[] deviceCategories = deviceObject.DeviceInfo.Categories;

                    return isOutput ||
                           ProfibusHelper.IsProfibusModule(deviceCategories) ||
                           EthernetIPHelper.IsEthernetIPCategory(deviceCategories) ||
                           deviceCategories.Contains(101036);
                }
            }
            return true;
        }

        private static bool IsBelowCpu(IMetaObjectStub mos) {
            Guid checkedParent = mos.ParentObjectGuid;
            // Climbs the parent chain through device objects only. The first non-device parent, a
            // device that cannot be loaded, or the project root ends the walk with false. The
            // first ancestor carrying category 43000 gives true.
            while (checkedParent != Guid.Empty) {
                IMetaObjectStub parentMos = AP.ObjectManager.GetMetaObjectStub(mos.ProjectHandle, checkedParent);
                if (!typeof(IDeviceObject).IsAssignableFrom(parentMos.ObjectType)) {
                    break;
                }


                IDeviceObject parentDevice = parentMos.ToObject<IDeviceObject>();
                if (parentDevice == null)
                    break;
                if (DeviceCategories.HasCategory(parentDevice.DeviceInfo.Categories, 43000))
                    return true;

                checkedParent = parentMos.ParentObjectGuid;
            }
            return false;
        }

        private static bool IsHiddenByModbusHead(IMetaObjectStub mos) {
            bool hasModbusHeadInLiveMode = Specials.ModbusTcpHeads.Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(mos.ProjectHandle);
            if (ConfigurationOptions.ShowHiddenObjectsByModbusHead.Value == false && hasModbusHeadInLiveMode) {
                // The first entry whose type the object's type is assignable to decides the
                // result, and an object matching no entry is not hidden. Library managers, task
                // configurations and diagnostics explorers are always hidden in this mode.
                foreach (KeyValuePair<Type, Func<IMetaObjectStub, bool>> kvp in objectsToHideIfModbusHead) {
                    Type objType = kvp.Key;
                    Func<IMetaObjectStub, bool> predicate = kvp.Value;
                    if (objType.IsAssignableFrom(mos.ObjectType)) {
                        return predicate(mos);
                    }
                }
            }
            return false;
        }

        private static bool IsHidden(IMetaObjectStub mos) {
            if (typeof(IHiddenObject).IsAssignableFrom(mos.ObjectType)) {
                return true;
            }
            // Unlike IsBelowCpu, this walk passes through ancestors of every type up to the root,
            // so any IHiddenObject ancestor hides the whole subtree.
            while (mos.ParentObjectGuid != Guid.Empty) {
                mos = AP.ObjectManager.GetMetaObjectStub(mos.ProjectHandle, mos.ParentObjectGuid);
                if (typeof(IHiddenObject).IsAssignableFrom(mos.ObjectType)) {
                    return true;
                }
            }
            return false;
        }

        private static void OnObjectAdding(object sender, ObjectAddingEventArgs e) {
            IMetaObjectStub parent = CodeObject.Stubber.ToStub(AP.PrimaryProject, e.ParentObjectGuid);
            // Only additions under a parent in a Nexto PLC project are checked, and only when the
            // added object is a device.
            if (!NextoDeviceHelper.HasNextoPlcDevice(parent))
                return;

            if (!(e.Object is IDeviceObject deviceObject))
                return;

            // The uniqueness check and the 255-character name limit are evaluated independently;
            // each one that fails calls Cancel with its own message.
            if (!UniqueDevices.CanAddNewDevice(parent, deviceObject)) {
                e.Cancel(new CancelException(Strings.CustomizedTreeView_CannotAddDevice, deviceObject.DeviceInfo.Name));
            }

            if (e.Name.Length > 255) {
                e.Cancel(new Exception(string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_InvalidModuleName, 255)));
            }
        }
        #endregion
    }
}
