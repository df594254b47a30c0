/*
 * Tailors the project navigator tree for Nexto PLC projects: a filter callback decides per object
 * whether it is shown, and an object-adding hook rejects some device insertions. The constructor
 * subscribes to ObjectAdding and fills the static Modbus head buffer, which the filter reads to
 * decide whether Modbus-head hiding applies, so an instance must be constructed before the filter
 * runs. The filter runs a fixed chain of checks in which the first decisive rule returns, and user
 * configuration options can reveal objects that are otherwise hidden. The hiding helpers walk
 * parent chains through the object manager.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DUTObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.NavigatorControl;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.TaskConfig;
using Nevron.Diagram.WinForm;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Evsatro.DiagramEditor.Plugin.Commands;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Resources;
using Evsatro.Utilities;
using CoDeSysDeviceHelper = Evsatro.Devices.CoDeSysDeviceHelper;

namespace Evsatro.DiagramEditor.Plugin {

    [TypeGuid("{392d7fb8-52e5-4dad-be84-6646799cfecd}")]
    public class CustomizedTreeView : INavigatorControlExtension {
        /// <summary>
        /// Device buffer holding the NX5100 and NX5101 devices; it is static and reassigned by
        /// every constructor call, so the buffer from the most recent instance is the one read.
        /// </summary>
        private static IDeviceManagerBuffer bufferModbusHead;

        /// <summary>
        /// Simply places all the used objects to hide by Modbus head into a dictionary where the key is its type and the value 
        /// is the condition (true = needs to be hidden).
        /// </summary>
        private static readonly Dictionary<Type, Func<IMetaObjectStub, bool>> objectsToHideIfModbusHead = new Dictionary<Type, Func<IMetaObjectStub, bool>>() {
            {typeof(IDUTObject), mos => dutsToHideByModbusHead.Contains(mos.ObjectGuid) },
            {typeof(IFolderObject), mos => foldersToHideByModbusHead.Contains(mos.Name) }, // To hide folders completely
            {typeof(IGVLObject), mos => gvlsToHideByModbusHead.Contains(mos.Name)  },
            {typeof(IPOUObject), mos => pousToHideByModbusHead.Contains(mos.Name)  },    
            {typeof(_3S.ElreVia.LibManObject.ILibManObject), mos => true  },
            {typeof(ITaskConfigObject), mos => true },
            {typeof(DiagnosticsExplorer.DiagnosticsExplorerObject), mos => true  }, // Marks the Diagnostics manager as not wanted
        };

        private static readonly Guid[] dutsToHideByModbusHead = {
                Specials.ModbusTcpHeads.UpdateIoMappings.UnionTypeGuid,
                Specials.ModbusTcpHeads.UpdateIoMappings.BytesStructTypeGuid
            };

        /// <summary>
        /// Folders, GVLs and POUs are matched by exact, case-sensitive name; DUTs are matched by
        /// object guid.
        /// </summary>
        private static readonly string[] foldersToHideByModbusHead = {
                "SystemPOUs", "UserGVLs", "UserPOUs"
            };

        private static readonly string[] gvlsToHideByModbusHead = {
                "IOQualities", "Disables", "Qualities", "ReqDiagnostics"
            };

        private static readonly string[] pousToHideByModbusHead = {
                "MainPrg", "StartPrg", "UserPrg", Specials.ModbusTcpHeads.Pous.UpdateDigitalIo.pouName
            };

        public CustomizedTreeView() {
            SystemInstances.ObjectMgr.ObjectAdding += OnObjectAdding; //ADD CALLBACK

            // Keeps only device entries whose identification id equals NX5100's or NX5101's; any
            // such device counts as a Modbus head in IsHiddenByModbusHead.
            bufferModbusHead = Components.ComponentManager.Singleton.GetSystemInstance<IDeviceManager>().CreateDeviceBuffer(info =>
                info.IsDevice && (((IDeviceObject)info.Object).DeviceIdentification.Id == NX5100.DeviceIdentificationId ||
                ((IDeviceObject)info.Object).DeviceIdentification.Id == NX5101.DeviceIdentificationId));
        }

        #region Methods

        public NavigatorControlFilterCallback GetAdditionalFilterCallback(INavigatorControl control) {
            //Since its no document the user filter will be applied
            if (!CustomizedDocumentCommand.IsDocumentCommand) {
                return TreeViewFilterCallBack;
            }
            return CoDeSysDeviceHelper.DocumentFilterCallBack;
        }

        public NavigatorRenderingCallback GetAdditionalRenderingCallback(INavigatorControl control) {
            // To maintain backwards compatibility, this function is left as empty
            // because the client code expects this function to be implemented.
            return null;
        }

        #region Commands

        protected static void OnOrderObjectsBeforePrint(object sender, PrintOrderEventArgs e) {
            // This is empty on purpose, 
            // just overrides CoDeSys functionality
        }

        #endregion

        /// <summary>
        /// Returns true to show an object. Checks run in order and the first decisive one wins,
        /// which is why the redundancy configuration and MainTask are shown even if IsHidden or the
        /// Modbus-head rules would hide them. A null stub and objects in projects without a Nexto
        /// PLC skip all rules and are shown.
        /// </summary>
        private static bool TreeViewFilterCallBack(INavigatorControl control, IMetaObjectStub metaObject, object data) {
            if (ConfigurationOptions.ShowAllObjectsInDevicesView.Value) {
                return true;
            }
            if (metaObject != null && CoDeSysDeviceHelper.HasNextoPlcDevice(metaObject.ProjectHandle)) {
                if (metaObject.Name == RedundancyHelper.RedundancyConfigurationObjectName || metaObject.Name == "MainTask") {
                    return true;
                }
                // These two objects stay hidden unless the visualization FB init option unlocks
                // them.
                if (metaObject.Name == "FB_Execute_All_VFinit" || metaObject.Name == "GvlVFInit") {
                    if (ConfigurationOptions.UnlockVisualizationFBInit.Value) {
                        return true;
                    }
                    return false;
                }

                if (IsHidden(metaObject)) {
                    return false;
                }

                if (IsHiddenByModbusHead(metaObject)) {
                    return false;
                }

                if (!ShouldAppearInTarget(metaObject)) {
                    return false;
                }

                if (ModbusHelper.IsModbusSubmodule(metaObject)) {
                    return false;
                }

                if (IsModbusNX5100Device(metaObject)) {
                    return false;
                }

                // From here on, matching tasks and POUs are shown or hidden purely by their
                // configuration options.
                if (IsModbusTask(metaObject)) {
                    return ConfigurationOptions.ShowModbusTask.Value;
                }

                if (IsConfigurationTask(metaObject)) {
                    return ConfigurationOptions.ShowConfigurationTask.Value;
                }

                if (IsEtherNetIPTaskOrPou(metaObject)) {
                    return ConfigurationOptions.ShowENIPTask.Value;
                }

                if (IsPidTask(metaObject)) {
                    return ConfigurationOptions.ShowPidTask.Value;
                }

                // A CPU is shown only when RedundancyHelper reports it as the primary one.
                if (IsCpu(metaObject)) {
                    return RedundancyHelper.IsPrimaryCpu(metaObject.ProjectHandle, metaObject.ObjectGuid);
                }

                if (typeof(DiagnosticsExplorer.DiagnosticsExplorerObject).IsAssignableFrom(metaObject.ObjectType)
                    && CompactPlcHelper.HasCompactCpu(metaObject.ProjectHandle)) {
                    return false;
                }

                if (typeof(IPOUObject).IsAssignableFrom(metaObject.ObjectType)) {
                    if (metaObject.Name == "SpecialVariablesPrg" || metaObject.Name == "SpecialVariablesRedundantPrg") {
                        return ConfigurationOptions.ShowAndUnlockSpecialVariablesPrg.Value;
                    }
                }
            }
            // Basic show rule
            return true;
        }

        /// <summary>
        /// Matches tasks by an ordinal, case-sensitive prefix: a task named ATModbusClient matches,
        /// while atmodbusClient does not.
        /// </summary>
        private static bool IsModbusTask(IMetaObjectStub metaObject) {
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
                metaObject.Name.StartsWith("ATModbus", StringComparison.Ordinal); // Faster than using RegEx
        }

        private static bool IsConfigurationTask(IMetaObjectStub metaObject) {
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
                metaObject.Name.Equals("Configuration", StringComparison.Ordinal);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true for a task named exactly
        /// ENIPServiceTask, or for a task POU call whose name starts with EtherNet_IP_Adapter or
        /// ends with .IOCycle, such as Foo.IOCycle.
        /// </summary>
        private static bool IsEtherNetIPTaskOrPou(IMetaObjectStub metaObject) {
            const string IOCyclePou = ".IOCycle";
            const string EtherNetIPAdapterPOu = "EtherNet_IP_Adapter";
            const string configDocTask = "ENIPServiceTask";

            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
                   metaObject.Name.Equals(configDocTask, StringComparison.Ordinal) ||
                   typeof(ITaskPOUCallObject).IsAssignableFrom(metaObject.ObjectType) &&
                   (metaObject.Name.StartsWith(EtherNetIPAdapterPOu, StringComparison.Ordinal) ||
                   metaObject.Name.EndsWith(IOCyclePou, StringComparison.Ordinal));
        }

        private static bool IsPidTask(IMetaObjectStub metaObject) {
            return typeof(ITaskObject).IsAssignableFrom(metaObject.ObjectType) &&
                metaObject.Name.StartsWith("ATPid11efa6fa_", StringComparison.Ordinal);
        }

        /// <summary>
        /// Identified by fixed guids rather than by type, so only these two specific objects are
        /// hidden.
        /// </summary>
        private static bool IsModbusNX5100Device(IMetaObjectStub metaObject) {
            return metaObject.ObjectGuid == Specials.ModbusTcpHeads.UpdateClientIoMappings.ModbusDeviceGuid ||
                metaObject.ObjectGuid == Specials.ModbusTcpHeads.UpdateClientIoMappings.ModbusSymbolClientGuid;
        }

        private static bool IsNextoBus(IMetaObjectStub metaObject) {
            var device = CoDeSysDeviceHelper.GetDevice(metaObject.ProjectHandle, metaObject.ObjectGuid);
            return device != null && DeviceCategories.HasCategory(device.DeviceInfo.Categories, 40064);
        }

        /// <summary>
        /// Requires the stub's first property to be a device property with identification type
        /// 40065, and the device itself to carry category 43000; a stub with no properties is never
        /// a CPU.
        /// </summary>
        private static bool IsCpu(IMetaObjectStub metaObject) {
            return metaObject.Properties.Length > 0 &&
                metaObject.Properties[0] is IDeviceProperty parentDeviceProperty &&
                parentDeviceProperty.DeviceIdentification != null &&
                parentDeviceProperty.DeviceIdentification.Type == 40065 &&
                CoDeSysDeviceHelper.GetDevice(metaObject.ProjectHandle, metaObject.ObjectGuid) is IDeviceObject Device &&
                DeviceCategories.HasCategory(Device.DeviceInfo.Categories, 43000);
        }

        /// <summary>
        /// Aux method that will hide objects through a Modbus head.
        /// </summary>
        private static bool IsHiddenByModbusHead(IMetaObjectStub mos) {
            // Any device guid in the buffer means the buffer has found a Modbus head device.
            bool modbus_head_present = bufferModbusHead.DeviceGuids.Any();

            if (!ConfigurationOptions.ShowHiddenObjectsByModbusHead.Value && modbus_head_present) {
                // The first entry whose type is assignable from the object's type decides the
                // result, even when its predicate returns false; types matching no entry are not
                // hidden.
                foreach (KeyValuePair<Type, Func<IMetaObjectStub, bool>> kv in objectsToHideIfModbusHead) {
                    Type type = kv.Key;
                    Func<IMetaObjectStub, bool> condition = kv.Value;

                    if (type.IsAssignableFrom(mos.ObjectType)) {
                        return condition(mos);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Aux method to check hidden in this or any parent by checking for the presence of
        /// <see cref="IHiddenObject"/> in an object.
        /// </summary>
        private static bool IsHidden(IMetaObjectStub mos) {
            // An object is hidden if its own type or any ancestor's type implements IHiddenObject;
            // the loop climbs parent by parent until it reaches a stub with an empty parent guid.
            if (typeof(IHiddenObject).IsAssignableFrom(mos.ObjectType)) {
                return true;
            }

            while (mos.ParentObjectGuid != Guid.Empty) {
                mos = SystemInstances.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, mos.ParentObjectGuid);

                if (typeof(IHiddenObject).IsAssignableFrom(mos.ObjectType)) {
                    return true;
                }
            }

            return false;
        }

        private static bool ShouldAppearInTarget(IMetaObjectStub mos) {

            // Only devices somewhere below a CPU are filtered here; every other object, including
            // non-devices, is shown.
            if (ShouldAppearInTarget_IsBelowCpu(mos) && SystemInstances.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid).Object is IDeviceObject deviceObject) {

                bool hasTargetChannels = false;
                // A connector with the Parent role counts as a target channel, and one is enough.
                foreach (IConnector connector in deviceObject.Connectors) {
                    if (connector.ConnectorRole == ConnectorRole.Parent) {
                        hasTargetChannels = true;
                        break;
                    }
                }

                int[] categories = deviceObject.DeviceInfo.Categories;

                // Filter out all components that do not have target channels nor are PROFIBUS modules nor are EtherNet/IP nor are Cip Device
                if (!hasTargetChannels && !ProfibusHelper.IsProfibusModule(categories) && !EthernetIPHelper.IsEthernetIPCategory(categories) && !categories.Contains(101036)) {
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Determines whether a meta object is below a CPU, not only directly below.
        /// </summary>
        private static bool ShouldAppearInTarget_IsBelowCpu(IMetaObjectStub mos) {
            // Climbs only through device ancestors: the first ancestor that is not a device stops
            // the search with false, so a CPU above an intervening non-device object is not found.
            // Example: a module under a device under a CPU device with category 43000 returns
            // true.
            Guid parentGuid = mos.ParentObjectGuid;

            while (!parentGuid.Equals(Guid.Empty)) {
                IMetaObject parent = SystemInstances.ObjectMgr.GetObjectToRead(mos.ProjectHandle, parentGuid);
                if (parent.Object is IDeviceObject parentDeviceObject) {
                    if (DeviceCategories.HasCategory(parentDeviceObject.DeviceInfo.Categories, 43000)) {
                        return true;
                    }
                    parentGuid = parent.ParentObjectGuid;
                    continue;
                }
                break;
            }

            return false;
        }

        private static void OnObjectAdding(object sender, ObjectAddingEventArgs e) {
            // Devices of identification type 64 are checked against their parent in the primary
            // project; when the EtherCAT helper's result converts to 1, the insertion is cancelled
            // with the EtherCAT master limit message.
            if (e.Object is IDeviceObject objectToAdd && objectToAdd.DeviceIdentification.Type == 64) {
                int ethercatChannelsFound = Convert.ToInt32(EthercatHelper.VerifyEthercatExistsInConnector(SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, e.ParentObjectGuid)));
                if (ethercatChannelsFound == 1) {
                    e.Cancel(new CancelException(string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstrainstsVerifier_ExceedsLimitECATMaster)));
                }
            }

            // UniqueDevices decides whether this device may be added; a refusal cancels the
            // insertion with the device's name in the message.
            if (e.Object is IDeviceObject object_device && !UniqueDevices.CanAddNewDevice(e.ProjectHandle, object_device)) {
                e.Cancel(new CancelException(Strings.CustomizedTreeView_CannotAddDevice, object_device.DeviceInfo.Name));
            }

            if (e.Object is IDeviceObject object_device2) {
                // Device names longer than 255 characters are refused, and 255 is also passed into
                // the message text.
                if (e.Name.Length > 255) {
                    e.Cancel(new Exception(string.Format(CultureInfo.InvariantCulture, Strings.BehavioralHooks_InvalidModuleName, 255)));
                }
            }
        }
        #endregion
    }
}
