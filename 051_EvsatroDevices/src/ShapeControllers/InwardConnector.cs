/*
 * A connector on the port side of a device. It reads a connector type from the port's name and
 * decides whether a given outward connector is attached to it. Attachment is found either in the
 * port's list of outward ports or, for outward devices in category 49200, through the inward port
 * of the matching plug on the outward device's shape.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Nevron.Diagram;
using Nevron.Dom;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers
{
  public class InwardConnector : ShapeConnector
  {
    public InwardConnector(DeviceBase owner, NPort shapePort)
      : base(owner, shapePort)
    {
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
    internal ModuleBase.ConnectorType? ConnectorType
    {
      get
      {
        // Only module and accessory parents have a connector type. Other parents, and ports whose
        // names lack the "Connector" prefix, give null.
        if (Parent is ModuleBase || Parent is AccessoryBase)
        {
          if (Port.Name.StartsWith("Connector", StringComparison.Ordinal))
          {
            // The name is cut at the first underscore, and the text after the first colon is
            // parsed as an enum member. For "Connector:A_2", splitting on '_' gives "Connector:A"
            // and splitting on ':' gives "A". A name with no colon, or text that is not a member,
            // throws.
            return (ModuleBase.ConnectorType)Enum.Parse(typeof(ModuleBase.ConnectorType), Port.Name.Split('_')[0].Split(':')[1]);
          }
        }

        return null;
      }
    }

    public bool CanConnectTo(OutwardConnector outwardConnector)
    {
      return Parent.CanConnect(this, outwardConnector);
    }

    public bool ConnectedTo(ShapeConnector outwardConnector)
    {
      if (outwardConnector == null)
      {
        return false;
      }

      // The outward side is identified by its port id when it wraps a port, and otherwise by its
      // plug id.
      Guid outwardId = outwardConnector.Port != null ? outwardConnector.Port.UniqueId : outwardConnector.Plug.UniqueId;

      if (Port.OutwardPorts != null)
      {
        foreach (INNode outwardPort in Port.OutwardPorts)
        {
          if ((outwardPort as NPointPort).UniqueId.Equals(outwardId))
          {
            return true;
          }
        }
      }

      // For category 49200 the link is checked from the plug side. An end plug is compared through
      // the first plug of the outward device's shape, and any other plug through the second.
      if (DeviceCategories.HasCategory(outwardConnector.Parent.Categories, 49200))
      {
        NPort inwardPort;
        if (outwardConnector.Plug is NEndPlug)
        {
          inwardPort = (outwardConnector.Parent.Shape.Plugs.GetChildAt(0) as NPlug).InwardPort;
          if (inwardPort != null && inwardPort.UniqueId.Equals(Port.UniqueId))
          {
            return true;
          }
        }
        else
        {
          inwardPort = (outwardConnector.Parent.Shape.Plugs.GetChildAt(1) as NPlug).InwardPort;
          if (inwardPort != null && inwardPort.UniqueId.Equals(Port.UniqueId))
          {
            return true;
          }
        }
      }

      return false;
    }
  }
}
