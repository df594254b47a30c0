/*
 * Defines a cable device that adds one rule to the CableBase connection checks. When the cable has
 * data, the device that owns the port being connected is looked up in the cable's configuration,
 * and only NX4010Data or PX2612Data devices are accepted.
 */
using System;
using Evsatro.Configuration;
using Evsatro.Devices.DeviceData.Accessories;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Nevron.Diagram;
using Nevron.Dom;
using Evsatro.Resources;
using DeviceConfiguration = Evsatro.Configuration.DeviceConfiguration;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    public class AL2317 : CableBase
    {
        public AL2317()
            : base(
                Strings.AL2317A_Name, 
                Strings.AL2317A_Description)
        { }

        public override Type DeviceDataType
        {
            get
            {
                return typeof(AL2317Data);
            }
        }

        public override bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
        {
            if (base.CanConnect(portBeingConnected, externalPort))
            {
                // Check if the CPU is connecting through NX4010 or directly with an AL2317
                if (this.Data != null)
                {
                    // The port's connection point sits two parent levels below the node whose
                    // unique id is the key into the configuration.
                    Guid otherConnectedModuleUniqueID =
                                        ((portBeingConnected.Port as NConnectionPoint).
                                            ParentNode.ParentNode as INUniquelyIdentifiable).UniqueId;

                    Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase connectedDevice = 
                        this.Data.Configuration.GetDevice(otherConnectedModuleUniqueID);

                    if (connectedDevice != null)
                    {
                        return (connectedDevice is NX4010Data || connectedDevice is PX2612Data);
                    }
                }

                // Reached when the cable has no data yet or the configuration has no device with
                // that id, so the connection is not blocked.
                return true;               
            }

            return false;
        }
    }
}
