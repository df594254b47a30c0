/*
 * Describes the NX6000 input module of the Nexto family: one slot in category 41210, NX6000Data as
 * data type, an identification prefix chosen by the customization, and help taken from its
 * installation guide page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules;

public class NX6000 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NX6000.htm";

	/// <summary>
	/// The prefix is "00CE" under Veltebex and the vendor id otherwise.
	/// </summary>
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 6000";

	/// <summary>
	/// Any value set goes to the base; reads still return DeviceIdentificationId.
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

	public override Type DeviceDataType => typeof(NX6000Data);

	public override bool HasHelp => true;

	/// <summary>
	/// Joins the shared guide path with the private installationGuide constant above.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + installationGuide;

	public NX6000()
		: base(new int[1] { 41210 }, "NX6000", "8 AI Voltage/Current Module 16 Bits", 1u, DeviceCategories.NextoFamilyId)
	{
	}
}
