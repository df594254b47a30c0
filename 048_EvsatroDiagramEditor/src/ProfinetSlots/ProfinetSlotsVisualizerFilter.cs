/*
 * Controls how the slots of one specific Profinet head's rack are shown in the device tree, and
 * reports slot misuse as error messages. GetSlotVisualState maps a slot to Visible, Hidden or
 * Disabled from three inputs: its index among the head's sub-objects, the rack's total slot count,
 * and the slot sizes of the plugged modules. OnQueryComandEnabled uses that state to block a fixed
 * set of commands on a disabled slot. Project structure transactions trigger a navigator refresh
 * of the affected slot nodes and, in ProfinetSlotsVerifier, a full re-check of every Nexto head,
 * which also runs after each compile. Both classes attach their transaction handler only when a
 * primary project switch is reported.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.NavigatorControl;
using CodeObject;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Evsatro.Devices.Products;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.ProfinetSlots
{
    /// <summary>
    /// Shared message category for all Profinet slot messages, created through the component
    /// manager on first access and cached in instance for later calls.
    /// </summary>
    public static class ProfinetDeviceMessageCategory
    {
        private static IMessageCategory instance;
        public static IMessageCategory Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = ComponentManager.Singleton.CreateInstance<IMessageCategory>(ProfinetDeviceMessageCategoryGuid);
                }

                return instance;
            }
        }

        static readonly Guid ProfinetDeviceMessageCategoryGuid = new Guid("{0C199FC5-F976-42E5-A469-39015E014E8D}");
    }

    /// <summary>
    /// Commands that OnQueryComandEnabled disables while the single selected tree node is a slot in
    /// the Disabled state.
    /// </summary>
    public static class ProfinetSlotsCommandsToDisable
    {
        public static readonly Guid PlugDeviceCommandGuid = new Guid("{3C9BACD6-CC7D-4AE7-90A6-D35FE7685028}");
        public static readonly Guid AddFolderCommand = new Guid("{10DE7ED7-34FE-4AC3-97D1-97ED66E7874E}");
        public static readonly Guid DownloadMissingDevicesCommand = new Guid("{A3CB0388-DA1D-40D7-8455-DE494FB0E527}");

        public static readonly Guid[] CommandsToDisable = new Guid[]
            {
                AddFolderCommand,
                PlugDeviceCommandGuid, 
                DownloadMissingDevicesCommand,
                Evsatro.Utilities.CodesysGuids.OriginalReplaceDeviceCommandGuid,
                CodeBase.Guids.CommandGuids.OriginalDisableDeviceCmd
            };
    }

    public static partial class ProfinetSlotsVisualManager
    {
        /// <summary>
        /// Must run before a primary project switch, because OnTransactionCompleted is only
        /// attached to a project's structure from OnPrimaryProjectSwitched.
        /// </summary>
        public static void InitProfinetSlotsHooks()
        {
            AP.Deps.Engine.Projects.AfterPrimaryProjectSwitched += OnPrimaryProjectSwitched;
            AP.CommandManager.QueryCommandEnabled += OnQueryComandEnabled;
        }

        /// <summary>
        /// Works on positions: a slot's index in the parent's SubObjectGuids is compared with the
        /// rack's total slot count and with each plugged module's start index and SlotSize. Indices
        /// below totalSlots - 1 form the usable rack, and every index from totalSlots - 1 on is
        /// overflow.
        /// </summary>
        public static ProfinetSlotsVisualState GetSlotVisualState(IMetaObjectStub slotStub)
        {
            var parentStub = AP.ObjectManager.GetMetaObjectStub(slotStub.ProjectHandle, slotStub.ParentObjectGuid);

            // If the parent is not a device, keep the slot visible.
            if (!typeof(IDeviceObject).IsAssignableFrom(parentStub.ObjectType))
            {
                return ProfinetSlotsVisualState.Visible;
            }

            var deviceObject = parentStub.To<IDeviceObject>();

            // If the parent is not the supported profinet head, keep the slot visible.
            if (deviceObject?.DeviceIdentification?.Id != "0x0215_0x5104_IDD_1" ||
                deviceObject?.DeviceIdentification?.Type != 81)
            {
                return ProfinetSlotsVisualState.Visible;
            }

            var totalSlots = deviceObject.GetRackTotalSlots();
            var slotsGuids = parentStub.SubObjectGuids.ToList();
            ISlotDeviceObject2 slot = slotStub.To<ISlotDeviceObject2>();
            int slotIndex = slotsGuids.IndexOf(slotStub.ObjectGuid);
            // Only empty slots can be covered by a neighbour. An empty slot strictly after a
            // module's start index and before start + SlotSize is Hidden; for example, a module at
            // index 2 with SlotSize 3 hides indices 3 and 4.
            if (!slot.HasDevice)
            {
                Rack rackModule;
                // If the head's rack cannot be resolved, the covering check is skipped and the
                // slot falls through to the position checks.
                try
                {
                    rackModule = deviceObject.GetRack();
                }
                catch (InvalidObjectGuidException)
                {
                    rackModule = null;
                }

                if (rackModule != null)
                {
                    foreach (var module in rackModule.Modules)
                    {
                        int moduleSlotIndex = slotsGuids.IndexOf(module.ObjectGuid);
                        if (slotIndex > moduleSlotIndex && slotIndex < moduleSlotIndex + module.SlotSize)
                        {
                            return ProfinetSlotsVisualState.Hidden;
                        }
                    }
                }
            }

            // With totalSlots 10, indices 0 to 8 are Visible and indices 9 and above are overflow.
            // Overflow slots not already hidden by a covering module are all Disabled as soon as
            // any one of them holds a device; otherwise they are Hidden.
            if (slotIndex >= totalSlots - 1)
            {
                for (int i = totalSlots - 1; i < slotsGuids.Count; i++)
                {
                    var s = AP.ObjectManager.GetMetaObjectStub(parentStub.ProjectHandle, slotsGuids[i]);
                    var dob = s.To<ISlotDeviceObject2>();
                    if (dob.HasDevice)
                    {
                        return ProfinetSlotsVisualState.Disabled;
                    }
                }
            }
            else
            {
                return ProfinetSlotsVisualState.Visible;
            }

            return ProfinetSlotsVisualState.Hidden;
        }

        /// <summary>
        /// Runs for every command enable query, but looks up the slot only for the listed commands.
        /// A command is only ever disabled here, never enabled.
        /// </summary>
        private static void OnQueryComandEnabled(object sender, QueryCommandEnabledEventArgs e)
        {
            if (ProfinetSlotsCommandsToDisable.CommandsToDisable.Contains(e.CommandGuid))
            {
                var s = GetDevicesTreeViewSelectedObject();
                if (null != s && typeof(ISlotDeviceObject2).IsAssignableFrom(s.ObjectType) && ProfinetSlotsVisualState.Disabled == GetSlotVisualState(s))
                {
                    e.SetWillBeDisabled();
                }
            }
        }

        /// <summary>
        /// Refreshes the tree nodes of slots under Nexto PLC devices after a structure change.
        /// refreshedGuids holds the module guids already refreshed in this transaction, so later
        /// changes on that module or on its slots are skipped instead of refreshing the same nodes
        /// again.
        /// </summary>
        private static void OnTransactionCompleted(object sender, PSChangedEventArgs e)
        {
            List<Guid> refreshedGuids = new List<Guid>();

            foreach (var ch in e.Changes)
            {
                IPSNode hwNode = ch.AffectedNode;
                IPSNode affectedNodeParent = hwNode.ParentNode;
                if (NextoDeviceHelper.IsNextoPlcDevice(CodeObject.Finder.GetPlcDeviceFrom(CodeObject.Stubber.ToStub(affectedNodeParent))) && refreshedGuids.Contains(hwNode.ObjectGuid) == false
                    && null != (affectedNodeParent) && refreshedGuids.Contains(affectedNodeParent.ObjectGuid) == false)
                {
                    if (!(hwNode.GetObject() is IDeviceObject device))
                    {
                        continue;
                    }

                    // A non-slot device of type 81 gets its own sub-objects refreshed, while a
                    // slot gets its parent's sub-objects refreshed. In both cases all sibling
                    // slots are redrawn, since one slot's state depends on the modules around it.
                    if (device.DeviceIdentification.Type == 81 &&
                        !(device is ISlotDeviceObject2))
                    {
                        // When a device is disconnected, update visualization for the slot guids:
                        // In this case the affected node is the rack module
                        UpdateSlotsVisualization(device.MetaObject.SubObjectGuids);
                        refreshedGuids.Add(device.MetaObject.ObjectGuid);
                    }
                    else if (device is ISlotDeviceObject2)
                    {
                        // When a device is connected to an empty rack, update visualization for the slot guids:
                        // In this case the affected node is the slot (rack module submodule), so get the parent module
                        var slotDeviceObject = affectedNodeParent.GetObject() as IObject;
                        UpdateSlotsVisualization(slotDeviceObject.MetaObject.SubObjectGuids);
                        refreshedGuids.Add(slotDeviceObject.MetaObject.ObjectGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Asks every open navigator view to update the given slot nodes; other views are ignored.
        /// </summary>
        private static void UpdateSlotsVisualization(Guid[] slotsGuids)
        {
            foreach (IView v in AP.Deps.Engine.Frame.GetViews())
            {
                if (v is INavigatorControl nc)
                {
                    nc.UpdateNodes(slotsGuids);
                }
            }
        }

        /// <summary>
        /// Returns null unless the primary project has exactly one selected node. A folder
        /// selection resolves to its nearest non-folder ancestor, or to null if there is none.
        /// </summary>
        private static IMetaObjectStub GetDevicesTreeViewSelectedObject()
        {
            var selectedNodes = AP.Deps.Engine.Projects.PrimaryProject != null ? AP.Deps.Engine.Projects.PrimaryProject.SelectedSVNodes : null;
            IMetaObjectStub result = null;
            if (selectedNodes != null && selectedNodes.Length == 1) // only when exactly one node is selected
            {
                var selNode = selectedNodes[0];
                while (selNode != null && selNode.IsFolder)
                {
                    selNode = selNode.Parent;
                }
                if (selNode != null)
                {
                    result = selNode.GetMetaObjectStub();
                }
            }
            return result;
        }

        /// <summary>
        /// Only the new project's structure gets the handler; nothing is attached when no project
        /// becomes primary.
        /// </summary>
        private static void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            if (newProject != null)
            {
                AP.GetProjectStructure(newProject.Handle).TransactionCompleted += OnTransactionCompleted;
            }
        }
    }

    /// <summary>
    /// Error list entry tied to a device object by project handle and guid. Position -1 and Length
    /// 0 carry no text location, and Severity defaults to Error.
    /// </summary>
    public class ProfinetSlotsMessage : IMessage
    {
        public ProfinetSlotsMessage(IMetaObject devObj, string msgText, Severity severity = Severity.Error)
        {
            ProjectHandle = devObj.ProjectHandle;
            ObjectGuid = devObj.ObjectGuid;
            Text = msgText;
            Severity = severity;
            Position = -1;
            PositionOffset = 0;
            Length = 0;
        }

        public int ProjectHandle { get; private set; }
        public Guid ObjectGuid { get; private set; }
        public string Text { get; set; }
        public Severity Severity { get; set; }
        public long Position { get; set; }
        public short PositionOffset { get; set; }
        public short Length { get; set; }
    }
    [TypeGuid("{26602E69-CE30-4EB0-A395-F60F69155185}")]
    [SystemInterface("Evsatro.DiagramEditor.ProfinetSlots")]
    public partial class ProfinetSlotsVerifier : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// For each Nexto head of the project, runs the overflow check before the fit and overlap
        /// check, adding messages to the given category.
        /// </summary>
        public static void VerifyAllProfinetSlots(int projectHandle, IMessageCategory msgCategory)
        {
            var modulesHeads = projectHandle.GetNextoHeads();
            foreach (var mh in modulesHeads)
            {
                VerifyRackError(mh, msgCategory);
                VerifyModuleDoubleSlotError(mh, msgCategory);
            }
        }

        /// <summary>
        /// Hooks are attached once all system instances exist: project switches attach the
        /// transaction handler, and every compile re-runs the full check.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            AP.Deps.Engine.Projects.AfterPrimaryProjectSwitched += OnPrimaryProjectSwitched;
            AP.Deps.EventMgr.AfterCompile += OnAfterCompile;
        }

        /// <summary>
        /// Uses the same overflow rule as GetSlotVisualState: each slot from index totalSlots - 1
        /// onward that holds a device gets one error naming the slot.
        /// </summary>
        private static void VerifyRackError(IDeviceObject profinetHead, IMessageCategory msgCategory)
        {
            int totalSlots = profinetHead.GetRackTotalSlots();
            var childrenModulesGuids = profinetHead.MetaObject.SubObjectGuids.ToList();

            int prjHandle = profinetHead.MetaObject.ProjectHandle;
            for (int i = totalSlots - 1; i < childrenModulesGuids.Count; i++)
            {
                IMetaObject obj = AP.ObjectManager.GetObjectToRead(prjHandle, childrenModulesGuids[i]);
                if (null != obj && (obj.Object as ISlotDeviceObject2).HasDevice)
                {
                    string msgText = string.Format(CultureInfo.InvariantCulture, Strings.ProfinetSlotsConstraintsVerifier_DeviceConnectedToInvalidSlot, obj.Name);
                    var slotMessage = new ProfinetSlotsMessage(obj, msgText);
                    AP.Deps.MessageStorage.AddMessage(msgCategory, slotMessage);
                }
            }
        }

        /// <summary>
        /// Checks only modules with SlotSize above 1, and skips without messages any head whose
        /// rack cannot be resolved.
        /// </summary>
        private static void VerifyModuleDoubleSlotError(IDeviceObject profinetHead, IMessageCategory msgCategory)
        {
            int totalSlots = profinetHead.GetRackTotalSlots();
            var childrenModulesGuids = profinetHead.MetaObject.SubObjectGuids.ToList();
            Rack rackModule;
            try
            {
                rackModule = profinetHead.GetRack();
            }
            catch (InvalidObjectGuidException)
            {
                return;
            }

            if (rackModule != null)
            {
                foreach (var module in rackModule.Modules)
                {
                    if (module.SlotSize > 1)
                    {
                        int startSlot = childrenModulesGuids.IndexOf(module.ObjectGuid);                        
                        // Reports a module that starts inside the usable rack but runs past it.
                        // With totalSlots 10 the limit is 9, so a module at 7 with SlotSize 3
                        // gives 10 > 9 and is reported.
                        if (startSlot + module.SlotSize > totalSlots - 1 && startSlot < totalSlots - 1)
                        {
                            string msgText = string.Format(CultureInfo.InvariantCulture, Strings.ProfinetSlotsConstraintsVerifier_DeviceDoesntFitRack, module.MetaObject.Name);
                            var slotMessage = new ProfinetSlotsMessage(module.MetaObject, msgText);
                            AP.Deps.MessageStorage.AddMessage(msgCategory, slotMessage);
                        }
                        else
                        {
                            // Otherwise, each other module whose index falls strictly inside the
                            // span is reported on the wide module, naming both. For example, a
                            // module at 2 with SlotSize 3 clashes with one at 3 or 4.
                            foreach (Module m in rackModule.Modules)
                            {
                                if (module != m)
                                {
                                    int posm = childrenModulesGuids.IndexOf(m.ObjectGuid);

                                    if (posm > startSlot && posm < startSlot + module.SlotSize)
                                    {
                                        string msgText = string.Format(CultureInfo.InvariantCulture, Strings.ProfinetSlotsConstraintsVerifier_SlotAlreadyInUse, module.MetaObject.Name, m.MetaObject.Name);
                                        var slotMessage = new ProfinetSlotsMessage(module.MetaObject, msgText);
                                        AP.Deps.MessageStorage.AddMessage(msgCategory, slotMessage);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-verifies the whole project at most once per transaction, as soon as a change hits a
        /// Profinet device or a child of one.
        /// </summary>
        private void OnTransactionCompleted(object sender, PSChangedEventArgs e)
        {
            foreach (var ch in e.Changes)
            {
                if ((ch.AffectedNode.GetObject() as IDeviceObject).IsProfinet()) 
                {
                    VerifyAllProfinetSlots(ch.AffectedNode.ProjectHandle, ProfinetDeviceMessageCategory.Instance);
                    return;
                }
                if ((ch.AffectedNode.ParentNode?.GetObject() as IDeviceObject).IsProfinet())
                {
                    VerifyAllProfinetSlots(ch.AffectedNode.ProjectHandle, ProfinetDeviceMessageCategory.Instance);
                    return;
                }
            }
        }

        /// <summary>
        /// Checks only the primary project, whatever the compile event carries.
        /// </summary>
        private void OnAfterCompile(object sender, _3S.ElreVia.Core.LanguageModel.CompileEventArgs e)
        {
            var currPrj = AP.PrimaryProject;
            if (currPrj != null)
            {
                VerifyAllProfinetSlots(currPrj.Handle, ProfinetDeviceMessageCategory.Instance);
            }
        }

        private void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            if (newProject != null)
            {
                AP.GetProjectStructure(newProject.Handle).TransactionCompleted += OnTransactionCompleted;
            }
        }
    }
}
