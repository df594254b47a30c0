/*
 * Describes the NX3030 CPU, whose description matches NX3020's except for the redundancy
 * capability. It takes category 43000 and two slots from CpuModule's shortest constructor, reports
 * its own target id and uses NX3030Data.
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

[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
public class NX3030 : CpuModule, IHasDeviceDescription
{
	public const string TargetIdentificationId = "1026 A030";

	/// <summary>
	/// The prefix is "00CE" under Veltebex and the vendor id otherwise, fixed at type
	/// initialization.
	/// </summary>
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 3030";

	/// <summary>
	/// Assigning DeviceId forwards to the base, but reading it always gives the static
	/// identification.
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
	/// Kept equal to TargetIdentificationId by repeating the literal rather than referencing the
	/// constant.
	/// </summary>
	public override sealed string TargetId => "1026 A030";

	public override Type DeviceDataType => typeof(NX3030Data);

	public NX3030()
		: base("NX3030", "333Mhz CPU, 512 Mb FLASH, 512 Mb RAM, 2 Ethernet, 2 Serial Channels with Redundancy Capability", DeviceCategories.NextoFamilyId)
	{
	}
}
