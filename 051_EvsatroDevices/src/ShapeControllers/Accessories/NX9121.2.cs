/*
 * Creates the shape for the NX9121 accessory. The method fills the base class group with three
 * children: a transparent frame of slot size, a port anchored to that frame and a centred label.
 * The port takes the frame's UniqueId as its anchor, and the label shows the accessory's Name.
 */
using System.Drawing;
using Nevron;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9121 : AccessoryBase
    {
        public NX9121() : base("NX9121", "36-mm Module I/O Label")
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

            var label = new NTextShape(Name, 0, -12, DeviceBase.SlotSize.Width, 10);
            label.Protection = new NAbilities((AbilitiesMask)1033);
            label.Style.TextStyle = new NTextStyle();
            label.Style.TextStyle.StringFormatStyle.HorzAlign = HorzAlign.Center;
            newShape.Shapes.AddChild(label);

            // Model bounds are recomputed once all three children exist, so they reach up to the
            // label at y = -12.
            newShape.UpdateModelBounds();
            return newShape;
        }
    }
}
