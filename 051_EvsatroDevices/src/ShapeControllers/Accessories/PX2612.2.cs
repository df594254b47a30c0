/*
 * Defines the PX2612 accessory, which reports PX2612Data as its device data type and uses the
 * redundancy panel image both for its library icon and for its diagram shape. CreateNewShape draws
 * the image at half size and adds an input port on the frame. It also adds a transparent vertical
 * line that only carries the bold italic name label. A blue connector path follows, made of a
 * downward and a rightward line with a caption above the horizontal part. Horizontal positions
 * derive from a third of the frame's width, with y = 318 for both the port and the path start.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Nevron;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Devices.DeviceData.Accessories;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.Workaround;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Accessories
{
    public class PX2612 : AccessoryBase
    {
        public PX2612() : base("PX2612", Strings.PX2612_Description)
        {

        }

        public override Type DeviceDataType
        {
            get { return typeof(PX2612Data); }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public override Bitmap GetDeviceIconForLibrary()
        {
            // Only the bitmap out value is kept; the other three outputs are discarded.
            DeviceBase.InternalGetDeviceIconForLibrary(ImagesCache.RedundancyPanel, out Bitmap bitmap, out _, out _, out _);
            return bitmap;
        }

        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public override NShape CreateNewShape(DeviceBase deviceBase)
        {
            var newShape = base.CreateNewShape(this) as NGroup;
            var image = ImagesCache.RedundancyPanel;

            // Halving the image size sets the frame size; for a 300-wide image the frame is 150
            // wide, which drives every horizontal offset below.
            var devicesImageFrame = new NRectangleShape(0, 0, image.Width / 2f, image.Height / 2f);
            devicesImageFrame.Protection = new NAbilities((AbilitiesMask)1033);
            devicesImageFrame.Style.FillStyle = new NImageFillStyle(image);
            devicesImageFrame.Style.StrokeStyle = new NStrokeStyle(Color.Transparent);
            newShape.Shapes.AddChild(devicesImageFrame);

            newShape.CreateShapeElements((ShapeElementsMask)2);
            var width = devicesImageFrame.Width;

            // This is one third of the frame width: 50 for a 150-wide frame, giving the input port
            // x = 50.
            var inXOffset = width / 3;

            var inPort = new WorkaroundPointPort((Nevron.Diagram.PointIndexMode)0, 1);
            inPort.Offset = new NSizeF(inXOffset, 318);
            inPort.Type = (Nevron.Diagram.PortType)0;
            inPort.Name = DeviceBase.GetPortName(ModuleBase.ConnectorType.In, 0);
            inPort.AnchorUniqueId = devicesImageFrame.UniqueId;
            newShape.Ports.AddChild(inPort);

            // The polyline runs from the slot height up to 0 and has a transparent stroke, so only
            // its label, drawn along it with offset (-10, -10), is visible.
            var icMachine = new NPolylineShape(new[] { new NPointF(0, DeviceBase.SlotSize.Height), new NPointF(0, 0) });
            icMachine.Protection = new NAbilities((AbilitiesMask)1033);
            // Existing labels are cleared so the polyline carries just the one name label added
            // below.
            icMachine.Labels.RemoveAllChildren();
            var icMachineLabel = new NLogicalLineLabel(Name, icMachine.UniqueId, 0, true, true);
            NTextStyle style = new NTextStyle(new Font(new FontFamily("Arial"), 14, (FontStyle.Bold | FontStyle.Italic)), Color.Black);
            style.StringFormatStyle.HorzAlign = HorzAlign.Center;
            style.Offset = new NPointL(-10, -10);
            NStyle.SetTextStyle(icMachineLabel, style);
            icMachine.Labels.AddChild(icMachineLabel);
            icMachine.Style.StrokeStyle = new NStrokeStyle(Color.Transparent);
            newShape.Shapes.AddChild(icMachine);

            float lineWidth = inXOffset;

            // The blue path starts at twice inXOffset (x = 100 for a 150-wide frame), drops 100
            // units to y = 418, then runs right by inXOffset plus 20 to x = 170.
            NPointF icMachineConnector = new NPointF(inXOffset * 2, 318);
            NPointF lineConnectorDown = new NPointF(icMachineConnector.X, icMachineConnector.Y + 100);
            NPointF lineConnectorHorizonData = new NPointF(icMachineConnector.X + lineWidth + 20, lineConnectorDown.Y);
            string labelMiddleContent = Strings.NX4010Data_ConnectionToOtherHalfCulster;
            NSizeF labelTextSize = new NSizeF(200, 10);
            // The 200 by 10 caption starts at y = 418 - 10 - 5 = 403, so its bottom edge sits 5
            // units above the horizontal line.
            NPointF labelStartPoint = new NPointF(lineConnectorDown.X, (lineConnectorDown.Y - labelTextSize.Height) - 5);

            newShape.Shapes.AddChild(CreateLine(icMachineConnector, lineConnectorDown));
            newShape.Shapes.AddChild(CreateLine(lineConnectorDown, lineConnectorHorizonData));
            var labelMiddleShape = new NTextShape(labelMiddleContent, labelStartPoint, labelTextSize);
            labelMiddleShape.Protection = new NAbilities((AbilitiesMask)1033);
            newShape.Shapes.AddChild(labelMiddleShape);

            newShape.UpdateModelBounds();
            return newShape;
        }

        /// <summary>
        /// Returns a new 2-wide blue line with the same protection mask as the other children.
        /// </summary>
        private static NLineShape CreateLine(NPointF start, NPointF end)
        {
            var lineShape = new NLineShape(start, end)
            {
                Protection = new NAbilities((AbilitiesMask)1033)
            };

            lineShape.Style.StrokeStyle = new NStrokeStyle(2, Color.Blue);

            return lineShape;
        }
    }
}
