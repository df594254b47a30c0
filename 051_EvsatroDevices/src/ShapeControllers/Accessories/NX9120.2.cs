/*
 * Builds the shape for the NX9120 accessory. Like its sibling accessories, it starts from the base
 * class group and adds a slot-sized transparent rectangle. Next comes a point port at (25, 75)
 * anchored to that rectangle, then a label showing Name across the slot width. Finally it updates
 * the group bounds.
 */
using System.Drawing;
using Nevron;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9120 : AccessoryBase
    {
        public NX9120() : base("NX9120", "18-mm Module I/O Label")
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

            // Placed at y = -12 with height 10, the label ends two units above the frame and is
            // centred over the same width as the slot.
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
