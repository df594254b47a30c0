/*
 * Produces the shape for the NX9102 accessory, laid out the same way as the other slot-sized
 * accessories. A transparent frame sized by DeviceBase.SlotSize holds the geometry, and one point
 * port is placed at offset (25, 75) against it. A name label centred across the slot width sits
 * just above.
 */
using System.Drawing;
using Nevron;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class NX9102 : AccessoryBase
    {
        public NX9102() : base("NX9102", "Backplane Connector Cover")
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

            // Bounds are refreshed only after all children are added, so they take in the label
            // that sits above y = 0.
            newShape.UpdateModelBounds();
            return newShape;
        }
    }
}
