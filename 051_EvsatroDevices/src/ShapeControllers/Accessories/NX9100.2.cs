/*
 * Builds the diagram shape for the NX9100 accessory. CreateNewShape takes the group from the base
 * class and adds a transparent slot-sized frame. It then anchors one point port to that frame and
 * puts a centred name label above it. Last, it recomputes the group's bounds so they include every
 * child.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Nevron;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9100 : AccessoryBase
    {
        public NX9100() : base("NX9100", "Left Side Rack End")
        {
        }

        public override NShape CreateNewShape(DeviceBase deviceBase)
        {
            var newShape = base.CreateNewShape(this) as NGroup;

            var devicesImageFrame = new NRectangleShape(0, 0, DeviceBase.SlotSize.Width, DeviceBase.SlotSize.Height);

            devicesImageFrame.Protection = new NAbilities((AbilitiesMask)1033);
            devicesImageFrame.Style.FillStyle = new NColorFillStyle(Color.Transparent);
            newShape.Shapes.AddChild(devicesImageFrame);

            newShape.CreateShapeElements((ShapeElementsMask)2);
            var busPort = new NPointPort((Nevron.Diagram.PointIndexMode)0, 0);
            busPort.Offset = new NSizeF(25, 75);
            busPort.Type = (Nevron.Diagram.PortType)1;
            // The port is tied to the frame's UniqueId, so its offset (25, 75) is applied relative
            // to that frame.
            busPort.AnchorUniqueId = devicesImageFrame.UniqueId;
            newShape.Ports.AddChild(busPort);

            // The label's top is at y = -12 and its height is 10, so it ends at -2, two units
            // above the frame's top edge.
            var label = new NTextShape(Name, 0, -12, DeviceBase.SlotSize.Width, 10);
            label.Protection = new NAbilities((AbilitiesMask)1033);
            label.Style.TextStyle = new NTextStyle();
            label.Style.TextStyle.StringFormatStyle.HorzAlign = HorzAlign.Center;
            newShape.Shapes.AddChild(label);

            newShape.UpdateModelBounds();
            return newShape;
        }
    }
}
