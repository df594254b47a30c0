/*
 * Describes the NX3810 safety CPU as a plain module, not a CpuModule: two slots in category 4098
 * of the Nexto family, and NX3810Data as data type. Its target id is a constant, while its device
 * identification follows the customization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules;

public class NX3810 : ModuleBase, IHasDeviceDescription
{
	/// <summary>
	/// Unlike DeviceIdentificationId, this keeps "00CE" even when the customization is not
	/// Veltebex.
	/// </summary>
	public const string TargetIdentificationId = "00CE 3810";

	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 3810";

	/// <summary>
	/// Not an override, since the class does not derive from CpuModule; it simply returns the
	/// constant.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1624:PropertySummaryDocumentationMustOmitSetAccessorWithRestrictedAccess", Justification = "TODO: Fix and remove this when possible.")]
	public string TargetId => TargetIdentificationId;

	/// <summary>
	/// The getter returns the static identification; the setter only forwards to the base.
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

	public override Type DeviceDataType => typeof(NX3810Data);

	public NX3810()
		: base(new int[1] { 4098 }, "NX3810", "Safety CPU", 2u, DeviceCategories.NextoFamilyId)
	{
	}
}
