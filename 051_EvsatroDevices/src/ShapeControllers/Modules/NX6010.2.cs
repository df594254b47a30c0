/*
 * Describes the NX6010 thermocouple module: one slot in category 41210 of the Nexto family,
 * NX6010Data as data type, and help from the guide page named by its private constant.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules;

public class NX6010 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NX6010.htm";

	/// <summary>
	/// Always vendor-prefixed; no Veltebex branch.
	/// </summary>
	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 6010";

	/// <summary>
	/// The getter is fixed to the static identification; the setter forwards to the base.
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

	public override Type DeviceDataType => typeof(NX6010Data);

	public override bool HasHelp => true;

	/// <summary>
	/// The help path is InstallationGuideHelpPath followed by Installation_Guide_NX6010.htm.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + installationGuide;

	public NX6010()
		: base(new int[1] { 41210 }, "NX6010", "8 AI Thermocouple Module", 1u, DeviceCategories.NextoFamilyId)
	{
	}
}
