/*
 * Shape controller for the HX8120 power-supply module, built on HadronModuleBase with category
 * 48000 and a fixed device id. It names HX8120Data as its data type. CreateConnectors adds a
 * white, dotted-outline box under the rack and fills it with a port and a text label for each
 * connector that GetConnectors supplies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Nevron.Diagram;
using Nevron.GraphicsCore;

using Hadron.Devices.DeviceData;
using Hadron.Devices.DeviceData.Modules.PowerSupply;
using Hadron.Devices.Helper;

using Evsatro.Devices;
using Evsatro.Devices.DeviceData;

namespace Hadron.Devices.ShapeControllers.Modules.PowerSupply
{
    public class HX8120 : DevicesBase.HadronModuleBase, IHasDeviceDescription
    {
        public const string DeviceIdentificationId = "074B HX8120";

        public HX8120()
            : base(new int[] { 48000 }, "HX8120", "60 W 125 Vdc Redundant Power Supply Module", 1)
        {
        }

        /// <summary>
        /// The getter ignores whatever was stored and always yields DeviceIdentificationId. The
        /// setter only forwards the value to the base class.
        /// </summary>
        public sealed override string DeviceId
        {
            get => DeviceIdentificationId;
            set => base.DeviceId = value;
        }

        public override Type DeviceDataType
        {
            get => typeof(HX8120Data);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This rule does not apply here.")]
        protected override NGroup CreateConnectors(NGroup shape)
        {
            Connector[] connectors = GetConnectors();
            if (connectors != null)
            {
                // The box is placed at x = 4, y = 465 + 5 = 470, and is 64 wide and 80 tall. Its
                // outline colour comes from the module's categories.
                NRectangleShape part = new NRectangleShape(4, ShapeHelper.HadronRackHeight + 5, ShapeHelper.HadronSlotSize.Width - 6, 80)
                {
                    Protection = new NAbilities(AbilitiesMask.Transform | AbilitiesMask.StyleEdit | AbilitiesMask.TextEdit | AbilitiesMask.EditPoints),
                    Style =
                    {
                        FillStyle = new NColorFillStyle(Color.White),
                        StrokeStyle = new NStrokeStyle(2.5f, DeviceCategories.ToColor(Categories))
                        {
                            Pattern = LinePattern.Dot
                        }
                    },
                    Name = "Connectors"
                };
                shape.Shapes.AddChild(part);
                // Ports cannot be added to part until its port collection exists, so this call
                // must come first.
                part.CreateShapeElements(ShapeElementsMask.Ports);
                for (int i = 0; i < connectors.Length; i++)
                {
                    var cur = connectors[i];
                    NPointPort port = new NPointPort
                    {
                        AnchorUniqueId = part.UniqueId
                    };

                    // Only the exact string "In" uses the upper point (49, 25). Every other name
                    // uses (49, 55), so extra connectors overlap at that spot.
                    if (cur.Name == "In")
                    {
                        port.Offset = new NSizeF(part.Width - 15, part.Height - 55);
                    }
                    else
                    {
                        port.Offset = new NSizeF(part.Width - 15, part.Height - 25);
                    }

                    port.Type = cur.PortType;

                    // The index i is passed along with the connector type to build the name.
                    port.Name = GetPortName(cur.ConnectorType, i);
                    part.Ports.AddChild(port);

                    NTextShape label = new NTextShape(cur.Name, 0, 0, 85, 20)
                    {
                        Protection = new NAbilities(AbilitiesMask.Transform | AbilitiesMask.StyleEdit | AbilitiesMask.TextEdit | AbilitiesMask.EditPoints),
                        Style =
                        {
                            TextStyle = new NTextStyle(new Font(new FontFamily("Arial"), 12, FontStyle.Bold), Color.Black)
                            {
                                StringFormatStyle =
                                {
                                    HorzAlign = HorzAlign.Right,
                                    VertAlign = VertAlign.Bottom
                                }
                            }
                        },
                        Transform = new NMatrix2DF(port.Offset.Width - 85, port.Offset.Height + ShapeHelper.HadronRackHeight - 4)
                    };
                    shape.Shapes.AddChild(label);
                }
            }
            return shape;
        }
    }
}
