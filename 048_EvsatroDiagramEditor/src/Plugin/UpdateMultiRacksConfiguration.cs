/*
 * Writes the CPU's multi-rack configuration into its device parameters, based on the racks that
 * have connected devices. Once all system instances are created, the class subscribes to
 * PrimaryProjectSwitched. OnTransactionCompleted reacts to project changes that touch device
 * objects by finding the project's CPU and calling Update. Update gives each rack an index, with
 * the first rack 0 at index 0 and the others from 1 on. It writes each rack's type and number,
 * stores the count in NumOfRacks, and clears the unused slots up to 32.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CodeBase.Objects;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{c34edb85-95bb-4e8b-9dea-4dd47617744b}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.UpdateMultiRacksConfiguration")]
    public partial class UpdateMultiRacksConfiguration
    {
        /// <summary>
        /// This caps both the racks that get written and the slots that get cleared, so indices run
        /// from 0 to 31.
        /// </summary>
        private const int MaxRacksCount = 32;

        public UpdateMultiRacksConfiguration()
        {
            ComponentManager.Singleton.AllSystemInstancesCreated += this.OnAllSystemInstancesCreated;
        }      

        /// <summary>
        /// Sets Rack_&lt;index&gt;_Type and Rack_&lt;index&gt;_ID on the connector chosen by
        /// selectConnector. For example, index 2, number 5 and type "X" set Rack_2_Type to "X" and
        /// Rack_2_ID to "5".
        /// </summary>
        private static void SetRackConfiguration(DeviceEditor cpuEditor, Func<IConnector, bool> selectConnector, int rackIndex, int rackNumber, string rackType)
        {
            string rackTypeConfigId = string.Format(CultureInfo.InvariantCulture, "Rack_{0}_Type", rackIndex);
            cpuEditor[selectConnector, 0x80000073L, rackTypeConfigId, true] = rackType;

            string rackNumberConfigId = string.Format(CultureInfo.InvariantCulture, "Rack_{0}_ID", rackIndex);
            cpuEditor[selectConnector, 0x80000073L, rackNumberConfigId, true] = rackNumber.ToString(CultureInfo.InvariantCulture);
        }

        private static void Update(CpuDataBase cpuData)
        {
            DeviceEditor cpuEditor = new DeviceEditor(cpuData.MetaObject);
            Func<IConnector, bool> selectConnector = (IConnector c) => c.ModuleType == cpuData.CPUConnectorModuleType;

            // This stays false if anything throws, so the finally block then saves with false.
            // Only a completed pass saves with true.
            bool contentModified = false;
            try
            {
                IEnumerable<RackDataBase> connectedRacks =
                    cpuData.Configuration.GetRacks().Cast<RackDataBase>().Where((RackDataBase rackData) => rackData.HasConnectedDevices);

                int nextRackDenominator = 1;
                bool local0Encountered = false;

                // Racks with connected devices beyond the first 32 are ignored.
                foreach (var connectedRackInfo in connectedRacks.Take(MaxRacksCount))
                {
                    int rackNumber = connectedRackInfo.Number;
                    // Racks numbered 0, 3, 0 get indices 0, 1, 2, because a second rack 0 is
                    // numbered like any other rack. Racks 2 and 4 with no rack 0 get indices 1 and
                    // 2, and neither loop writes index 0.
                    bool isRackZero = (rackNumber == 0);

                    // The index of the local rack is always 0.
                    // The remaining racks are numbered starting from 1.
                    int rackIndex = (isRackZero && !local0Encountered) ? 0 : nextRackDenominator++;

                    SetRackConfiguration(cpuEditor, selectConnector, rackIndex, rackNumber, connectedRackInfo.RackType);

                    local0Encountered |= isRackZero;
                }

                // The count is one more than the highest index given out from 1. With no connected
                // racks it is "1", and for racks 2 and 4 alone it is "3".
                cpuEditor[selectConnector, 0x80000073L, "NumOfRacks", true] = nextRackDenominator.ToString(CultureInfo.InvariantCulture);

                // Clears every slot from the first unused index through 31 with number 0 and type
                // "0", so racks removed since the last update leave no stale values.
                for (int rackIndex = nextRackDenominator; rackIndex < MaxRacksCount; rackIndex++)
                {
                    SetRackConfiguration(cpuEditor, selectConnector, rackIndex, 0, "0");
                }

                contentModified = true;
            }
            finally
            {
                cpuEditor.Save(contentModified);
            }
        }

        private void OnAllSystemInstancesCreated(object sender, EventArgs e)
        {
            SystemInstances.Engine.Projects.PrimaryProjectSwitched += OnPrimaryProjectSwitched;
        }

        private void OnTransactionCompleted(object sender, PSChangedEventArgs e)
        {
            // Any device change in the transaction causes a full recompute of all racks, not only
            // the rack that changed.
            IEnumerable<IPSChange> deviceChanges =
                e.Changes.Where((IPSChange change) => typeof(IDeviceObject).IsAssignableFrom(change.AffectedNode.ObjectType));

            if (deviceChanges.Select((IPSChange change) => change.AffectedNode).Any())
            {
                IProject primaryProject = SystemInstances.Engine.Projects.PrimaryProject;
                if (primaryProject != null)
                {
                    IDeviceObject cpuDevice = Evsatro.Devices.CoDeSysDeviceHelper.GetCpuDevice(primaryProject.Handle);
                    if (cpuDevice != null)
                    {
                        // Update runs only when the project has a CPU device that Configuration
                        // resolves to CpuDataBase; otherwise the change is ignored.
                        CpuDataBase cpuData = Configuration.FindDevice(cpuDevice.MetaObject) as CpuDataBase;
                        if (cpuData != null)
                        {
                            UpdateMultiRacksConfiguration.Update(cpuData);
                        }
                    }
                }
            }
        }
    }
}
