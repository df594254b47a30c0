/*
 * Creates the diagram group for the NX9101 accessory. The group from the base class receives, in
 * order, a transparent frame one slot wide and high, a point port tied to that frame, and a
 * centred label carrying Name. UpdateModelBounds runs last so the bounds also cover the label
 * lying above the frame.
 */
using System.Drawing;
using Nevron;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9101 : AccessoryBase
    {
        public NX9101() : base("NX9101", "Right Side Rack End")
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
            busPort.AnchorUniqueId = devicesImageFrame.UniqueId;
            newShape.Ports.AddChild(busPort);

            // With y = -12 and height 10, the label occupies -12 to -2, clear of the frame that
            // starts at 0.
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
