/*
 * Describes the NX6100 output module of the Nexto family: one slot in category 41220 rather than
 * the 41210 used by NX6000, NX6010, NX6014 and NX6020, NX6100Data as data type, and installation
 * guide help.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules;

public class NX6100 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NX6100.htm";

	/// <summary>
	/// Gives "00CE 6100" under Veltebex and the vendor id followed by " 6100" otherwise.
	/// </summary>
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 6100";

	/// <summary>
	/// Reading always yields DeviceIdentificationId; writes go only to the base property.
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

	public override Type DeviceDataType => typeof(NX6100Data);

	public override bool HasHelp => true;

	/// <summary>
	/// The shared guide path followed by the private installationGuide page name.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + installationGuide;

	public NX6100()
		: base(new int[1] { 41220 }, "NX6100", "4 AO Voltage/Current Module 16 Bits", 1u, DeviceCategories.NextoFamilyId)
	{
	}
}
