namespace DevicesShapeMakers.ShapeMakers.DevicesBase
{
    using System;
    using System.Globalization;
    using System.Linq;
    using DevicesShapeMakers.ShapeMakers.Connectors;
    using DevicesShapeMakers.Wrappers;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Nevron.Diagram;
    using Nevron.Dom;
    using Nevron.Filters;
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
        /// Plugs the start plug into the port of the device the cable comes from, then the end plug
        /// into the port of the device it goes to; a device not in the diagram leaves its end alone.
        /// </summary>
        public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
        {
            CableDataBase data = ((CableBase)DeviceBaseWrapper.Device).Data;
            RestoreConnection(findShape, Connector.StartPlug, data.FromDevice, data.FromDevicePort);
            RestoreConnection(findShape, Connector.EndPlug, data.ToDevice, data.ToDevicePort);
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

        /// <summary>
        /// Plugs a plug into the device's cable port of the stored number: the device's "Connector:"
        /// ports sorted by the number their names end with, so port 2 is the second ("Connector:Out_2").
        /// </summary>
        private static void RestoreConnection(FindShapeByUniqueIdDelegate findShape, NPlug plug, DeviceDataBase device, int port)
        {
            NShape deviceShape = device == null ? null : findShape(device.UniqueId);
            if (deviceShape != null)
            {
                // A stored port of 0, or one larger than the connector count, throws ArgumentOutOfRangeException.
                NPort connector = deviceShape.Descendants(new NInstanceOfTypeFilter(typeof(NPort)), -1).Cast<NPort>()
                    .Where(p => p.Name.StartsWith("Connector:", StringComparison.Ordinal))
                    .OrderBy(p => int.Parse(p.Name.Split('_')[1], NumberStyles.Integer, CultureInfo.InvariantCulture))
                    .ElementAt(port - 1);
                plug.Connect(connector);
            }
        }
    }
}
