/*
 * Describes the NX3004 CPU: through CpuModule it takes two slots in categories 43000 and 48000 of
 * the Nexto family, reports its target id, and uses NX3004Data. Its identification is always
 * vendor-prefixed, with no customization branch.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using _3S.ElreVia.Core.Device;
using Nevron.Diagram;
using Nevron.Diagram.WinForm;
using Nevron.Dom;
using Nevron.GraphicsCore;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules;

public class NX3004 : CpuModule, IHasDeviceDescription
{
	public const string TargetIdentificationId = "160E A004";

	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 3004";

	/// <summary>
	/// Reads always give the static identification; set values go only to the base.
	/// </summary>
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

	/// <summary>
	/// Returns the same literal as TargetIdentificationId, so the two must be changed together.
	/// </summary>
	public override sealed string TargetId => "160E A004";

	public override Type DeviceDataType => typeof(NX3004Data);

	public NX3004()
		: base(new int[2] { 43000, 48000 }, "NX3004", "412Mhz CPU, 256 Mb FLASH, 64 Mb RAM, 1 Ethernet, 1 Serial Channel, PSU 15W", DeviceCategories.NextoFamilyId)
	{
	}
}
