/*
 * Shape controller for the HX8100 power-supply module, built on HadronModuleBase with category
 * 48000 and a fixed device id. It names HX8100Data as its data type. It overrides CreateConnectors
 * to add a white connector box beneath the rack, with one port and one right-aligned label for
 * each connector that GetConnectors returns.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

using Nevron.Diagram;
using Nevron.GraphicsCore;

using Hadron.Devices.DeviceData;
using Hadron.Devices.DeviceData.Modules.PowerSupply;
using Hadron.Devices.Helper;

using Evsatro.Devices;
using Evsatro.Devices.DeviceData;

namespace Hadron.Devices.ShapeControllers.Modules.PowerSupply
{
    public class HX8100 : DevicesBase.HadronModuleBase, IHasDeviceDescription
    {
        public const string DeviceIdentificationId = "074B HX8100";

        public HX8100()
            : base(new int[] { 48000 }, "HX8100", "30 W 24 Vdc Redundant Power Supply Module", 1)
        {
        }

        /// <summary>
        /// Reads always return DeviceIdentificationId. Writes go to the base property, which this
        /// getter never reads.
        /// </summary>
        public sealed override string DeviceId
        {
            get => DeviceIdentificationId;
            set => base.DeviceId = value;
        }

        public override Type DeviceDataType
        {
            get => typeof(HX8100Data);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This rule does not apply here.")]
        protected override NGroup CreateConnectors(NGroup shape)
        {
            Connector[] connectors = GetConnectors();
            if (connectors != null)
            {
                // The box starts 5 below the rack height (y = 470) at x = 4, and measures 64 × 80.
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
                // This creates the box's port collection, which part.Ports needs before any port
                // is added.
                part.CreateShapeElements(ShapeElementsMask.Ports);
                for (int i = 0; i < connectors.Length; i++)
                {
                    var cur = connectors[i];
                    NPointPort port = new NPointPort
                    {
                        AnchorUniqueId = part.UniqueId
                    };

                    // The match is exact and case-sensitive. "In" gets the offset (49, 25); every
                    // other connector gets (49, 55), so several non-"In" connectors share one
                    // point.
                    if (cur.Name == "In")
                    {
                        port.Offset = new NSizeF(part.Width - 15, part.Height - 55);
                    }
                    else
                    {
                        port.Offset = new NSizeF(part.Width - 15, part.Height - 25);
                    }

                    port.Type = cur.PortType;

                    // The name comes from the connector type and the array index i.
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
