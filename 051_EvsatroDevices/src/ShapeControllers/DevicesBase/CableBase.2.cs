namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Nevron.Diagram;
    using Nevron.Dom;
    using Nevron.GraphicsCore;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using CableDataBase = Evsatro.Devices.DeviceData.DevicesBase.CableDataBase;

    /// <summary>
    /// Represents the cable of a CoDeSys device.
    /// </summary>
    /// <seealso cref="DeviceBase" />
    public abstract class CableBase : DeviceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CableBase"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        protected CableBase(string name, string description)
            : this(new[] { 49200 }, name, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CableBase"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device category.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        protected CableBase(int[] deviceCategories, string name, string description)
            : base(deviceCategories, name, description)
        {
        }

        /// <summary>
        /// Gets the customized data of the cable.
        /// </summary>
        /// <value>The data.</value>
        public new CableDataBase Data
        {
            get
            {
                return base.Data as CableDataBase;
            }
        }

        /// <inheritdoc/>
        public override OutwardConnector OutwardConnector
        {
            get
            {
                // A new connector is created on every read, and it always starts at the shape's
                // start plug.
                return new OutwardConnector(this, Shape.StartPlug);
            }
        }

        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns>The port number.</returns>
        public static int GetPortNumber(NPort port)
        {
            // Throws if the port is null.
            return GetPortNumber(port.Name);
        }

        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <returns>The port number.</returns>
        public static int GetPortNumber(string portName)
        {
            // Port naming: Module_3
            return int.Parse(portName.Split('_')[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <inheritdoc/>
        public override bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
        {
            if (base.CanConnect(portBeingConnected, externalPort))
            {
                if (portBeingConnected.Port != null)
                {
                    // Only ports whose names begin with "Connector:" accept a cable; the
                    // comparison is ordinal and so case-sensitive.
                    if (!portBeingConnected.Port.Name.StartsWith("Connector:", StringComparison.Ordinal))
                    {
                        return false;
                    }
                }

                ////Is portBeingConnected already connected to an outwardConnector that belongs to this cable?
                NShape shape = this.Shape;
                if (externalPort.Plug != null && !externalPort.IgnorePlug)
                {
                    // This is the plug at the other end from the one being attached. If it already
                    // sits on the same port, both ends of the cable would land on one port, so the
                    // connection is refused.
                    NPlug remainingPort = (externalPort.Plug is NStartPlug) ? shape.EndPlug : shape.StartPlug;

                    ////Both plugs are used
                    if (remainingPort.InwardPort != null)
                    {
                        // portBeingConnected.Port, which the check above allows to be null, cannot
                        // match the other plug's port when it is null.
                        if (portBeingConnected.Port != null && remainingPort.InwardPort.UniqueId == portBeingConnected.Port.UniqueId)
                        {
                            return false;
                        }
                    }
                }

                ////Is this cable well connected?
                NNodeList connectedPoints = portBeingConnected.Port != null ? portBeingConnected.Port.ConnectedPoints : null;
                ////Counting all nodes and considering itself
                bool hasMinimalConnections = connectedPoints != null && connectedPoints.Count > 0;
                bool isWellConnected = false;

                // If the port has other connected points, at least one of them must be a plug of
                // this cable; otherwise the port is taken by something else.
                if (hasMinimalConnections)
                {
                    Guid startPlugId = Shape.StartPlug.UniqueId;
                    Guid endPlugId = Shape.EndPlug.UniqueId;
                    foreach (NPlug othPlug in portBeingConnected.Port.ConnectedPoints)
                    {
                        if (othPlug.UniqueId.Equals(startPlugId) || othPlug.UniqueId.Equals(endPlugId))
                        {
                            isWellConnected = true;
                            break;
                        }
                    }
                }

                // A port with no connections is always accepted.
                return !hasMinimalConnections || isWellConnected;
            }

            return false;
        }

        /// <inheritdoc/>
        public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
        {
            // The start plug is restored first, then the end plug; the two are independent, and a
            // missing device skips only its own end.
            this.RestoreConnection(findShape, true);
            this.RestoreConnection(findShape, false);
        }

        /// <summary>
        /// Connects a cable port to an device port.
        /// </summary>
        /// <param name="inPort">In port (Start or End).</param>
        /// <param name="device">The device.</param>
        /// <param name="modulePortNum">The module port number.</param>
        public void Connect(NConnectionPoint inPort, DeviceBase device, byte modulePortNum)
        {
            // An end plug records the "to" device. Any other connection point, including the start
            // plug, records the "from" device.
            if (inPort is NEndPlug)
            {
                this.Data.ToDevice = device.Data;
                this.Data.ToDevicePort = modulePortNum;
            }
            else
            {
                this.Data.FromDevice = device.Data;
                this.Data.FromDevicePort = modulePortNum;
            }
        }

        /// <summary>
        /// Disconnects a cable port from a device port.
        /// </summary>
        /// <param name="inPort">In port (Start or End).</param>
        public void Disconnect(NConnectionPoint inPort)
        {
            if (inPort is NEndPlug)
            {
                // Only the device link is cleared. The stored port number stays until the next
                // Connect.
                this.Data.ToDevice = null;
            }
            else
            {
                this.Data.FromDevice = null;
            }
        }

        /// <summary>
        /// Sets shape formatting.
        /// </summary>
        /// <remarks>
        /// Sets all other attributes based on the node configuration configuration.
        /// </remarks>
        public void ApplyShapeFormatting()
        {
            this.ApplyShapeFormatting(this.Shape as NRoutableConnector);
        }

        /// <inheritdoc/>
        public override NShape CreateNewShape(DeviceBase deviceBase)
        {
            // The four points draw an open rectangle one slot in size, from top-right through the
            // left side to bottom-right.
            var shape = new NRoutableConnector(
                RoutableConnectorType.DynamicHV,
                new[]
                {
                    new NPointF(DeviceBase.SlotSize.Width, 0),
                    new NPointF(0, 0),
                    new NPointF(0, DeviceBase.SlotSize.Height),
                    new NPointF(DeviceBase.SlotSize.Width, DeviceBase.SlotSize.Height)
                });

            this.ApplyShapeFormatting(shape);
            return shape;
        }

        /// <summary>
        /// Compares the name of the port.
        /// </summary>
        /// <param name="a">The const port.</param>
        /// <param name="b">The other port.</param>
        /// <returns>-1, 0 or 1, if a's port is before, equal or after to b's port, respectivelly.</returns>
        private static int ComparePortConnector(ShapeConnector a, ShapeConnector b)
        {
            // Throws if either port name does not follow the Name_number pattern; see
            // GetPortNumber(string).
            int portNumberA = CableBase.GetPortNumber(a.Port);
            int portNumberB = CableBase.GetPortNumber(b.Port);

            return portNumberA.CompareTo(portNumberB);
        }

        /// <summary>
        /// Restores a single connection (start or end) connections.
        /// </summary>
        /// <param name="findShape">The function to find the shape by its unique id.</param>
        /// <param name="direction">So far, true is from (start), and false is to (end).</param>
        private void RestoreConnection(FindShapeByUniqueIdDelegate findShape, bool direction)
        {
            CableDataBase data = this.Data;
            // true selects the "from" device at the start plug; false selects the "to" device at
            // the end plug.
            DeviceDataBase dataBaseObject = direction ? data.FromDevice : data.ToDevice;

            if (dataBaseObject != null)
            {
                NShape deviceShape = findShape(dataBaseObject.UniqueId);
                if (deviceShape != null)
                {
                    DeviceBase device = DeviceBuilder.GetDevice(deviceShape, data.Configuration);
                    // Connectors are sorted by port number so that a stored 1-based port maps to a
                    // list index. For example, port 2 gives connectors[1].
                    List<ShapeConnector> connectors = new List<ShapeConnector>(device.CableConnectors);
                    connectors.Sort(ComparePortConnector);
                    NConnectionPoint localPort = direction ? this.Shape.StartPlug : this.Shape.EndPlug;
                    int port = direction ? data.FromDevicePort : data.ToDevicePort;
                    // The cable data is updated before the diagram plug is attached, so both hold
                    // the same device.
                    this.Connect(localPort, device, (byte)port);
                    // A stored port of 0, or one larger than the connector count, throws
                    // ArgumentOutOfRangeException.
                    localPort.Connect(connectors[port - 1].Port);
                }
            }
        }

        /// <summary>
        /// Sets shape formatting.
        /// </summary>
        /// <remarks>
        /// Sets all other attributes based on the node configuration configuration.
        /// </remarks>
        private void ApplyShapeFormatting(NRoutableConnector shape)
        {
            shape.RerouteAutomatically = RerouteAutomatically.WhenNeeded;
            // Only delete and tracker display are set in the protection mask.
            shape.Protection = new NAbilities(
                AbilitiesMask.Delete |
                AbilitiesMask.ShowTracker);
            // The shape name and both labels use this.Name, so a rename shows up only after
            // formatting is applied again.
            shape.Name = this.Name;

            // Setting arrows
            shape.Style.StartArrowheadStyle = new NArrowheadStyle(
                ArrowheadShape.Arrow,
                string.Empty,
                new NSizeL(6, 6),
                new NColorFillStyle(System.Drawing.Color.Blue),
                new NStrokeStyle(System.Drawing.Color.Blue));

            shape.Style.EndArrowheadStyle = new NArrowheadStyle(
                ArrowheadShape.Arrow,
                string.Empty,
                new NSizeL(6, 6),
                new NColorFillStyle(System.Drawing.Color.Blue),
                new NStrokeStyle(System.Drawing.Color.Blue));

            // Setting Stroke style
            shape.Style.StrokeStyle = new NStrokeStyle(2, System.Drawing.Color.Blue);

            ////Removing all labels
            shape.Labels.RemoveAllChildren();

            ////Labeling the wire
            NLogicalLineLabel startLabel = new NLogicalLineLabel(this.Name, shape.UniqueId, 10.0f, true, false);
            // The labels sit at 10% and 90% along the line, so the name appears near each end.
            NLogicalLineLabel endLabel = new NLogicalLineLabel(this.Name, shape.UniqueId, 90.0f, true, false);
            NTextStyle textStyle = new NTextStyle();
            textStyle.FontStyle.EmSize = new NLength(6f, NGraphicsUnit.Point);
            // The offset of -5 moves the text off the stroke so that it does not overlap the
            // 2-point line.
            textStyle.Offset = new NPointL(0, -5);
            NStyle.SetTextStyle(startLabel, textStyle);
            NStyle.SetTextStyle(endLabel, textStyle);
            shape.Labels.AddChild(startLabel);
            shape.Labels.AddChild(endLabel);
        }
    }
}
