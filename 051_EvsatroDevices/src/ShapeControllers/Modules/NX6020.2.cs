/*
 * Describes the NX6020 RTD module: one slot in category 41210 of the Nexto family, NX6020Data as
 * data type, and help from its installation guide page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules;

public class NX6020 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NX6020.htm";

	/// <summary>
	/// Always vendor-prefixed, even under Veltebex.
	/// </summary>
	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 6020";

	/// <summary>
	/// The setter forwards to the base, but the getter keeps returning the static identification.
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

	public override Type DeviceDataType => typeof(NX6020Data);

	public override bool HasHelp => true;

	/// <summary>
	/// Resolves to the shared guide path plus Installation_Guide_NX6020.htm.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + installationGuide;

	public NX6020()
		: base(new int[1] { 41210 }, "NX6020", "8 AI RTD Module", 1u, DeviceCategories.NextoFamilyId)
	{
	}
}
