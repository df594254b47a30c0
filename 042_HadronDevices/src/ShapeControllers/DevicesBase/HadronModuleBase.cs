using System;
using System.Globalization;
using System.Linq;

using Nevron.Diagram;

using Evsatro.Devices;
using Hadron.Devices.Helper;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Hadron.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Base class of the Hadron modules: a module of the Hadron family, with the connectors its
    /// device description lists, which each module draws below the rack.
    /// </summary>
    public abstract class HadronModuleBase : ModuleBase
    {
        protected HadronModuleBase(int[] deviceCategories, string name, string description, uint slots)
            : base(deviceCategories, name, description, slots, DeviceCategories.HadronFamilyId)
        {
        }

        /// <summary>
        /// Adds the module's connector area to its shape; a module without one returns it as it is.
        /// </summary>
        protected virtual NGroup CreateConnectors(NGroup shape)
        {
            return shape;
        }

        /// <summary>
        /// Draws the module into its new diagram shape: the body the shape helper draws, with its
        /// port, and the connector area of the module below it.
        /// </summary>
        internal void DrawShape(NGroup shape)
        {
            NGroup drawn = CreateConnectors(ShapeHelper.CrateModuleShape(Name, Slots, Categories));
            shape.Protection = drawn.Protection;
            shape.RouteObstacleType = drawn.RouteObstacleType;
            foreach (NShape part in drawn.Shapes.Cast<NShape>().ToList())
            {
                drawn.Shapes.RemoveChild(part);
                shape.Shapes.AddChild(part);
            }

            foreach (NPort port in drawn.Ports.Cast<NPort>().ToList())
            {
                drawn.Ports.RemoveChild(port);
                shape.Ports.AddChild(port);
            }
        }

        /// <summary>
        /// The module's connectors that its device description lists, in their order; null when it
        /// lists none.
        /// </summary>
        protected new Connector[] GetConnectors()
        {
            Connector[] connectors = base.GetConnectors()
                .Select(item => new Connector { Name = item.Item1, Order = item.Item2, ConnectorType = (ConnectorType)item.Item3 })
                .OrderBy(connector => connector.Order)
                .ToArray();
            return connectors.Length > 0 ? connectors : null;
        }

        /// <summary>
        /// The name of a connector's port, as Connector:In_1 for the first connector, an input.
        /// </summary>
        protected static string GetPortName(ConnectorType connectorType, int index)
        {
            return string.Format(CultureInfo.InvariantCulture, "Connector:{0}_{1}", connectorType, index + 1);
        }

        /// <summary>
        /// A connector of the module: its name, order and type.
        /// </summary>
        protected struct Connector
        {
            public string Name;

            public byte Order;

            public ConnectorType ConnectorType;

            /// <summary>
            /// The way the connector's port connects: an input takes, an output gives, both do both.
            /// </summary>
            public PortType PortType
            {
                get
                {
                    switch (ConnectorType)
                    {
                        case ConnectorType.In:
                            return PortType.Inward;
                        case ConnectorType.Out:
                            return PortType.Outward;
                        case ConnectorType.InOut:
                            return PortType.InwardAndOutward;
                    }

                    throw new InvalidOperationException("Unknown connector type " + ConnectorType);
                }
            }
        }
    }
}
