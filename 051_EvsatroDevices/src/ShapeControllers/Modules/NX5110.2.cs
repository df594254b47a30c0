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

[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
public class NX5110 : CpuModule, IHasDeviceDescription
{
	public const string TargetIdentificationId = "160E A110";

	/// <summary>
	/// Under the Veltebex customization the prefix is "00CE" instead of the vendor id, giving "00CE
	/// 5110". The value is fixed once, when the type is first initialized.
	/// </summary>
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 5110";

	/// <summary>
	/// Reads always return the static identifier; writes go only to base.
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
	/// Must stay equal to TargetIdentificationId.
	/// </summary>
	public override sealed string TargetId => "160E A110";

	public override Type DeviceDataType => typeof(NX5110Data);

	/// <summary>
	/// Uses the short CpuModule constructor, which supplies category 43000 and two slots.
	/// </summary>
	public NX5110()
		: base("NX5110", "PROFIBUS DP Head", DeviceCategories.NextoFamilyId)
	{
	}
}
