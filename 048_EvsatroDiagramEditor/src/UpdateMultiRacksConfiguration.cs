/*
 * Keeps the rack parameters on the CPU device in step with the racks that actually carry devices.
 * The constructor hooks the all-instances-created event, and that handler hooks primary-project
 * switches. The structure of each new primary project then reports its completed transactions to
 * OnTransactionCompleted. When a transaction touched any device object, that handler resolves the
 * project's CPU and its CpuDataBase and calls Update, which fills numbered rack slots through a
 * DeviceEditor and then saves it.
 */
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using CodeBase;
using CodeBase.Extensions;
using CodeBase.Objects;
using _3S.ElreVia.DeviceObject;
using System;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Messages;
using System.Resources;
using System.Globalization;
using EvsatroDiag = Evsatro.DiagramEditor;
using DeviceEditor = CodeBase.Objects.DeviceEditor;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{c34edb85-95bb-4e8b-9dea-4dd47617744b}")]
    [SystemInterface("Evsatro.DiagramEditor.UpdateMultiRacksConfiguration")]
    public partial class UpdateMultiRacksConfiguration
    {
        /// <summary>
        /// Update takes at most this many racks with devices and clears the unused slots below this
        /// bound.
        /// </summary>
        private const int MaxRacksCount = 32;

        public UpdateMultiRacksConfiguration()
        {
            ComponentManager.Singleton.AllSystemInstancesCreated += OnAllSystemInstancesCreated;
        }

        private static void SetRackConfiguration(
            DeviceEditor cpuEditor,
            Func<IConnector, bool> selectConnector,
            int rackIndex,
            int rackNumber,
            string rackType)
        {
            // Slot names are built with the invariant culture, so slot 3 gives Rack_3_Type and
            // Rack_3_ID. Both values go to the same parameter id on every connector the predicate
            // selects.
            string rackTypeName = string.Format(CultureInfo.InvariantCulture, "Rack_{0}_Type", rackIndex);
            string rackNumberName = string.Format(CultureInfo.InvariantCulture, "Rack_{0}_ID", rackIndex);

            cpuEditor[selectConnector, 2147483763L, rackTypeName, true] = rackType;
            cpuEditor[selectConnector, 2147483763L, rackNumberName, true] = rackNumber.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rack 0 takes slot 0, and other racks take slots 1, 2, ... in enumeration order. For
        /// racks 0, 2 and 5 with devices, slots 0, 1 and 2 get IDs 0, 2 and 5, NumOfRacks becomes
        /// 3, and slots 3 to 31 are cleared to ID 0 and type "0".
        /// </summary>
        private static void Update(CpuDataBase cpuData)
        {
            DeviceEditor cpuEditor = new DeviceEditor(cpuData.MetaObject);
            Func<IConnector, bool> selectConnector = c => c.ModuleType == cpuData.CPUConnectorModuleType;

            bool successfull = false;
            try
            {
                // Racks without connected devices are dropped before slots are assigned, so they
                // neither take a slot nor count.
                var totalRacks = cpuData.Configuration.GetRacks()
                                         .Cast<RackDataBase>()
                                         .Where(rackData => rackData.HasConnectedDevices);

                int rackIndex = 1;
                bool hasMainRack = false;
                foreach (var rackData in totalRacks.Take(MaxRacksCount))
                {
                    int rackNumber = rackData.Number;
                    bool isMainRack = (rackNumber == 0);
                    // Only the first rack numbered 0 gets slot 0; a second one gets the next
                    // numbered slot like any other rack.
                    int index = (isMainRack && !hasMainRack) ? 0 : rackIndex++;

                    SetRackConfiguration(cpuEditor, selectConnector, index, rackNumber, rackData.RackType);
                    hasMainRack |= isMainRack;
                }

                // rackIndex starts at 1, so the count includes slot 0 even when no main rack was
                // found: racks 2 and 5 alone also give NumOfRacks 3.
                cpuEditor[selectConnector, 2147483763L, "NumOfRacks", true] = rackIndex.ToString(CultureInfo.InvariantCulture);
                for (int i = rackIndex; i < MaxRacksCount; ++i)
                    SetRackConfiguration(cpuEditor, selectConnector, i, 0, "0");
                // Without a main rack, the loop never wrote slot 0, so it is cleared here.
                if (!hasMainRack)
                    SetRackConfiguration(cpuEditor, selectConnector, 0, 0, "0");

                successfull = true;
            }
            finally
            {
                // Save receives false when any step above threw, and true only after all slots
                // were written.
                cpuEditor.Save(successfull);
            }
        }

        private void OnAllSystemInstancesCreated(object sender, EventArgs e)
        {
            // The subscription to project switches waits until all system instances exist.
            AP.Deps.Engine.Projects.PrimaryProjectSwitched += OnPrimaryProjectSwitched;
        }

        private void OnTransactionCompleted(object sender, PSChangedEventArgs e)
        {
            // React to changes of child objects modifications, because device node creates undoable action on it's rack's child objects: Rack_0_ID, etc.
            
            var anyDeviceOrChildDeviceChanges = e.Changes.Where(change => typeof(IDeviceObject).IsAssignableFrom(change.AffectedNode.ObjectType))
                                                         .Select(change => change.AffectedNode)
                                                         .Any();
            // Only transactions whose changes touch a node of a device type, or a type derived
            // from it, trigger a rewrite. Each lookup below returns quietly when the project, the
            // CPU device or its CpuDataBase is missing.
            if (!anyDeviceOrChildDeviceChanges)
                return;

            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            if (project == null)
                return;

            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            if (cpuDevice == null)
                return;

            var cpuData = Configuration.FindDevice(cpuDevice.MetaObject) as CpuDataBase;
            if (cpuData == null)
                return;

            Update(cpuData);
        }

        private void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            // A null new project adds no handler; otherwise the new project's structure reports
            // its transactions here.
            if (newProject != null)
            {
                AP.GetProjectStructure(newProject.Handle).TransactionCompleted += OnTransactionCompleted;
            }
        }
    }
}
