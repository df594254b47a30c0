namespace DevicesShapeMakers.ShapeMakers.DevicesBase
{
    using System;
    using DevicesShapeMakers.ShapeMakers.Connectors;
    using DevicesShapeMakers.Wrappers;
    using Nevron.Diagram;
    using Nevron.Dom;
    using ShapeMakerManager.Wrappers;

    /// <summary>
    /// Draws a cable: a line between a start and an end plug, each plugged into a device port.
    /// </summary>
    public class CableShapeMaker : DeviceShapeMaker, ICableShapeWrapper
    {
        public CableShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }

        /// <summary>The cable's line.</summary>
        public NRoutableConnector Connector
        {
            get { return (NRoutableConnector)Shape; }
        }

        /// <summary>
        /// A new connector on every read, always at the shape's start plug.
        /// </summary>
        public override OutwardConnector OutwardConnector
        {
            get { return new OutwardConnector(this, Connector.StartPlug); }
        }

        /// <inheritdoc/>
        public override bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
        {
            if (!base.CanConnect(portBeingConnected, externalPort))
            {
                return false;
            }

            // Only ports whose names begin with "Connector:" take a cable.
            if (portBeingConnected.Port != null && !portBeingConnected.Port.Name.StartsWith("Connector:", StringComparison.Ordinal))
            {
                return false;
            }

            // Both ends of the cable may not land on one port.
            if (externalPort.Plug != null && !externalPort.IgnorePlug)
            {
                NPlug remainingPort = (externalPort.Plug is NStartPlug) ? (NPlug)Connector.EndPlug : Connector.StartPlug;
                if (remainingPort.InwardPort != null && remainingPort.InwardPort.UniqueId == portBeingConnected.Port.UniqueId)
                {
                    return false;
                }
            }

            // A port with other connections takes the cable only if one of them is a plug of this cable.
            NNodeList connectedPoints = portBeingConnected.Port.ConnectedPoints;
            if (connectedPoints == null || connectedPoints.Count == 0)
            {
                return true;
            }

            Guid startPlugId = Connector.StartPlug.UniqueId;
            Guid endPlugId = Connector.EndPlug.UniqueId;
            foreach (NConnectionPoint otherPlug in connectedPoints)
            {
                if (otherPlug.UniqueId.Equals(startPlugId) || otherPlug.UniqueId.Equals(endPlugId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Links a cable plug to a device port: the end plug records the "to" device, any other
        /// plug the "from" device.
        /// </summary>
        public void Connect(NConnectionPoint inPort, IDeviceBaseWrapper device, byte modulePortNum)
        {
            DeviceBaseWrapper.Connect(inPort is NEndPlug, device, modulePortNum);
        }

        /// <summary>
        /// Clears the device link of a cable plug.
        /// </summary>
        public void Disconnect(NConnectionPoint inPort)
        {
            DeviceBaseWrapper.Disconnect(inPort is NEndPlug);
        }

        /// <summary>
        /// Sets the cable's protection and shows the device's name on it.
        /// </summary>
        public void ApplyShapeFormatting()
        {
            Connector.Protection = new NAbilities(AbilitiesMask.Delete | AbilitiesMask.ShowTracker);
            Connector.Name = DeviceBaseWrapper.Device.Name;
            Connector.Text = DeviceBaseWrapper.Device.Name;
        }
    }
}
