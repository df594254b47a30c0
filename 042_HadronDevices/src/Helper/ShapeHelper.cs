/*
 * Builds the Nevron group that draws one rack module. The group's children are added in this
 * order: a transparent shadow margin, a device rectangle sized by slot count and filled with a
 * category bitmap, a transparent diagonal stripe across the first slot, a dotted rack outline
 * coloured by category, and two name labels. The group also gets one inward port anchored to the
 * device rectangle. The slot size and rack height constants are public so that module controllers
 * can place their connector box below the rack using the same measures.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Nevron.Diagram;
using Nevron.GraphicsCore;

using Evsatro.Devices;

namespace Hadron.Devices.Helper
{
    public static class ShapeHelper
    {
        /// <summary>
        /// Every child is locked against transform, style, text and point edits, and the group
        /// itself against delete and model edits. With slots = 2, the device rectangle is 141 wide
        /// (70 * 2 + 1), and the rack outline runs from x = 3 with width 134.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This rule does not apply here.")]
        public static NGroup CrateModuleShape(string name, uint slots, int[] categories)
        {
            NGroup shape = new NGroup
            {
                Protection = new NAbilities(AbilitiesMask.Delete | AbilitiesMask.Model),
                Name = name,
                RouteObstacleType = RouteObstacleType.BoundingPolygon
            };

            //Shadow
            NRectangleShape shadow = new NRectangleShape(-10, -10, HadronSlotSize.Width + 20, HadronSlotSize.Height + 20)
            {
                Name = "Shadow",
                Protection = new NAbilities(AbilitiesMask.Transform | AbilitiesMask.StyleEdit | AbilitiesMask.TextEdit | AbilitiesMask.EditPoints),
                Style = { FillStyle = new NColorFillStyle(Color.Transparent), StrokeStyle = new NStrokeStyle(Color.Transparent) }
            };
            // The shadow reaches 10 past a single slot on every side, giving 90 × 468. Its width
            // does not grow with slots.
            shape.Shapes.AddChild(shadow);

            //Device
            NRectangleShape device = new NRectangleShape(0, 0, HadronSlotSize.Width * slots + 1, HadronSlotSize.Height)
            {
                Name = "Rect",
                Protection = new NAbilities(AbilitiesMask.Transform | AbilitiesMask.StyleEdit | AbilitiesMask.TextEdit | AbilitiesMask.EditPoints),
                Style =
                {
                    FillStyle = new NImageFillStyle(DeviceCategories.ToBitmap(categories, (int)slots, DeviceBuilderHadron.HadronFamilyId)),
                    StrokeStyle = new NStrokeStyle(Color.Transparent)
                }
            };
            shape.Shapes.AddChild(device);

            //Stripe
            float angle = (float)Math.Atan(ShapeHelper.HadronSlotSize.Width / ShapeHelper.HadronSlotSize.Height);
            float height = (float)(ShapeHelper.HadronSlotSize.Height / Math.Cos(angle));
            NRectangleShape stripe = new NRectangleShape(ShapeHelper.HadronSlotSize.Width - 10, 0, 20, height)
            {
                Transform = new NMatrix2DF(angle, new NPointF(ShapeHelper.HadronSlotSize.Width - 10, 0)),
                Name = "Stripe",
                Protection = new NAbilities(AbilitiesMask.Transform | AbilitiesMask.StyleEdit | AbilitiesMask.TextEdit | AbilitiesMask.EditPoints),
                Style = { FillStyle = new NColorFillStyle(Color.Transparent), StrokeStyle = new NStrokeStyle(Color.Transparent) }
            };
            shape.Shapes.AddChild(stripe);

            //Rack part
            NRectangleShape part = new NRectangleShape(3, -30, HadronSlotSize.Width * slots - 6, ShapeHelper.HadronRackHeight + 30)
            {
                Protection = new NAbilities(AbilitiesMask.Transform | AbilitiesMask.StyleEdit | AbilitiesMask.TextEdit | AbilitiesMask.EditPoints),
                Style =
                {
                    FillStyle = new NColorFillStyle(Color.Transparent),
                    StrokeStyle = new NStrokeStyle(2.5f, DeviceCategories.ToColor(categories))
                    {
                        Pattern = LinePattern.Dot
                    }
                }
            };
            // The rack outline starts 30 above the device top and ends at the rack height, so it
            // covers y = -30 to 465. It is inset 3 on each side.
            shape.Shapes.AddChild(part);

            // This creates the group's port collection, which shape.Ports uses below, so it must
            // come before the port is added.
            shape.CreateShapeElements(ShapeElementsMask.Ports);

            // The port sits 20 in from the left and 448 / 3.55 ≈ 126.2 down. It is tied to the
            // device rectangle through its UniqueId.
            NPointPort port = new NPointPort
            {
                Offset = new NSizeF(20, device.Height / 3.55f),
                Type = PortType.Inward,
                Name = "Port_01",
                AnchorUniqueId = device.UniqueId
            };
            shape.Ports.AddChild(port);

            // For the tag, 10 - 70 gives -60. A single-slot module pushes it further left, to
            // -102.
            float tagOffsetX = 10 - ShapeHelper.HadronSlotSize.Width;
            if (slots == 1)
            {
                tagOffsetX *= 1.7f;
            }
            // The tag is a 170 × 170 box. The 0.7071 entries are cos and sin of 45°, so the matrix
            // turns the name diagonally and shifts it by (tagOffsetX, -150) above the rack.
            NTextShape tag = new NTextShape(name, 0, 0, ShapeHelper.HadronSlotSize.Width * 2 + 30, ShapeHelper.HadronSlotSize.Width * 2 + 30)
            {
                Transform = new NMatrix2DF(0.70710677f, -0.70710677f, 0.70710677f, 0.70710677f, tagOffsetX, -150),
                Name = "DeviceTypeNameWithSlot",
                Protection = new NAbilities(AbilitiesMask.Transform | AbilitiesMask.StyleEdit | AbilitiesMask.TextEdit | AbilitiesMask.EditPoints),
                Style =
                {
                    TextStyle = new NTextStyle(new Font(new FontFamily("Arial"), 12, FontStyle.Bold), Color.Black)
                    {
                        StringFormatStyle =
                        {
                            HorzAlign = HorzAlign.Center,
                            VertAlign = VertAlign.Bottom
                        }
                    }
                }
            };
            shape.Shapes.AddChild(tag);

            // The matrix (0, -1, 1, 0) turns the text a quarter turn so it runs along the device's
            // height. For one slot, it is placed at (47, 413), that is, 71 - 24 and 448 - 35.
            NTextShape tag2 = new NTextShape(name, 0, 0, device.Height, 15)
            {
                Transform = new NMatrix2DF(0, -1, 1, 0, device.Width - 24, device.Height - 35),
                Name = "ObjectName",
                Protection = new NAbilities(AbilitiesMask.Transform | AbilitiesMask.StyleEdit | AbilitiesMask.TextEdit | AbilitiesMask.EditPoints),
                Style =
                {
                    TextStyle = new NTextStyle(new Font(new FontFamily("Arial"), 9, FontStyle.Bold), Color.White)
                    {
                        StringFormatStyle =
                        {
                            HorzAlign = HorzAlign.Center
                        }
                    }
                }
            };

            shape.Shapes.AddChild(tag2);

            return shape;
        }

        /// <summary>
        /// One slot is 70 wide and 448 tall. The rack height of 465 also sets where controllers
        /// place their connector box.
        /// </summary>
        public static readonly NSizeF HadronSlotSize = new NSizeF(70, 448);
        public static readonly float HadronRackHeight = 465;
    }
}
