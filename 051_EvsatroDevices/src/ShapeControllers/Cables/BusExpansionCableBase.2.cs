/*
 * Base for bus expansion cables, which are kept out of the product library and may attach only to
 * devices that implement IBusExpansion. CanConnect runs the CableBase checks first, then looks up
 * the device behind the port being connected through the cable's configuration. If the cable has
 * no data or the device is not found, the connection is allowed.
 */
using System;
using Evsatro.Configuration;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Nevron.Diagram;
using Nevron.Dom;
using DeviceConfiguration = Evsatro.Configuration.DeviceConfiguration;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// 21V Bus Extension Cable
    /// </summary>
    public abstract class BusExpansionCableBase : CableBase
    {
        protected BusExpansionCableBase(string name, string description)
			: base(name, description)
        {
        }

        /// <summary>
        /// Always false, so no derived cable appears in the library.
        /// </summary>
        public override bool ShowInProductLibrary
        {
            get
            {
                return false;
            }
        }

        public override bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
        {

            if (base.CanConnect(portBeingConnected, externalPort))
            {
                // Check if the connected device supports bus expansion
                if (this.Data != null)
                {
                    // Two parent levels above the connection point is the node whose unique id
                    // keys the configuration lookup.
                    Guid otherConnectedModuleUniqueID =
                                        ((portBeingConnected.Port as NConnectionPoint).
                                            ParentNode.ParentNode as INUniquelyIdentifiable).UniqueId;

                    Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase connectedDevice = 
                        this.Data.Configuration.GetDevice(otherConnectedModuleUniqueID);

                    if (connectedDevice != null)
                    {
                        return connectedDevice is IBusExpansion;
                    }
                }

                // With no data or an unknown device, the generic result stands.
                return true;               
            }

            return false;
        }
    }
}
