/*
 * Describes the two-slot NX4000 bus expansion module in category 44000 and draws its connector
 * area. Below the rack it adds a dashed, white-filled rectangle whose stroke color comes from the
 * module categories. For each connector it then anchors a port on that rectangle and places a bold
 * label just left of the port. All shapes go into the group passed in, which is returned.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using _3S.ElreVia.Core.Device;
using Nevron;
using Nevron.Diagram;
using Nevron.Diagram.WinForm;
using Nevron.Dom;
using Nevron.GraphicsCore;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules;

[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
public class NX4000 : ModuleBase, IHasDeviceDescription
{
	/// <summary>
	/// Same value the constructor passes as 2u.
	/// </summary>
	public const int ModuleSlots = 2;

	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 4000";

	public override sealed string DeviceId
	{
		get
		{
			return DeviceIdentificationId;
		}
		set
		{
			base.DeviceId = value;
		}
	}

	public override Type DeviceDataType => typeof(NX4000Data);

	public NX4000()
		: base(new int[1] { 44000 }, "NX4000", "Bus Expansion Module", 2u, DeviceCategories.NextoFamilyId)
	{
	}

	[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
	protected override NGroup CreateConnectors(NGroup shape)
	{
		ModuleBase.Connector[] connectors = GetConnectors();
		// When GetConnectors returns null, the group comes back without the connector rectangle.
		if (connectors != null)
		{
			// The rectangle starts 3 in and 5 below the rack height and spans Slots slot widths
			// less 6, leaving 3-unit margins on both sides; two slots 50 wide give 94 by 80.
			NRectangleShape nRectangleShape = new NRectangleShape(3f, DeviceBase.RackHeight + 5f, DeviceBase.SlotSize.Width * (float)base.Slots - 6f, 80f);
			nRectangleShape.Protection = new NAbilities(AbilitiesMask.Delete | AbilitiesMask.Select | AbilitiesMask.InplaceEdit);
			nRectangleShape.Style.FillStyle = new NColorFillStyle(Color.White);
			nRectangleShape.Style.StrokeStyle = new NStrokeStyle(2.5f, DeviceCategories.ToColor(base.Categories));
			nRectangleShape.Style.StrokeStyle.Pattern = LinePattern.Dash;
			nRectangleShape.Name = "Connectors";
			shape.Shapes.AddChild(nRectangleShape);
			// Port elements are created on the rectangle before the loop adds ports to it.
			nRectangleShape.CreateShapeElements(ShapeElementsMask.Ports);
			for (int i = 0; i < connectors.Length; i++)
			{
				ModuleBase.Connector connector = connectors[i];
				NPointPort nPointPort = new NPointPort(PointIndexMode.Absolute, 0);
				nPointPort.AnchorUniqueId = nRectangleShape.UniqueId;
				// Only the name In gets the upper spot, 55 above the bottom; every other connector
				// shares the spot 25 above it. Both are 15 in from the right, so at height 80 they
				// sit at 25 and 55.
				if (connector.Name == "In")
				{
					nPointPort.Offset = new NSizeF(nRectangleShape.Width - 15f, nRectangleShape.Height - 55f);
				}
				else
				{
					nPointPort.Offset = new NSizeF(nRectangleShape.Width - 15f, nRectangleShape.Height - 25f);
				}
				nPointPort.Type = connector.PortType;
				nPointPort.Name = DeviceBase.GetPortName(connector.Type, i);
				nRectangleShape.Ports.AddChild(nPointPort);
				NTextShape nTextShape = new NTextShape(connector.Name, 0f, 0f, 85f, 20f);
				nTextShape.Protection = new NAbilities(AbilitiesMask.Delete | AbilitiesMask.Select | AbilitiesMask.InplaceEdit);
				nTextShape.Style.TextStyle = new NTextStyle(new Font(new FontFamily("Arial"), 12f, FontStyle.Bold), Color.Black);
				nTextShape.Style.TextStyle.StringFormatStyle.HorzAlign = HorzAlign.Right;
				nTextShape.Style.TextStyle.StringFormatStyle.VertAlign = VertAlign.Bottom;
				// The 85-wide label ends 3 units left of the port, since the offset leaves out the
				// rectangle's x of 3. Its top is 9 above the port's group y (RackHeight + 5 +
				// offset), so the 20-high box straddles the port.
				nTextShape.Transform = new NMatrix2DF(nPointPort.Offset.Width - 85f, nPointPort.Offset.Height + DeviceBase.RackHeight - 4f);
				shape.Shapes.AddChild(nTextShape);
			}
		}
		return shape;
	}
}
