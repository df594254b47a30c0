/*
 * Describes the NX1005 module of the Nexto family: one slot in category 41110, a description read
 * from the Strings resources rather than a literal, NX1005Data as data type, and help from its
 * installation guide page. Its identification prefix depends on the OEM customization.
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

public class NX1005 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NX1005.htm";

	/// <summary>
	/// The prefix is "00CE" under Veltebex and the vendor id otherwise. It is computed once per
	/// process.
	/// </summary>
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 1005";

	/// <summary>
	/// Always returns the static identification, so assignments reach only the base property.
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

	public override Type DeviceDataType => typeof(NX1005Data);

	public override bool HasHelp => true;

	/// <summary>
	/// The page name is written out here and matches the private installationGuide constant, so the
	/// two must change together.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + "Installation_Guide_NX1005.htm";

	public NX1005()
		: base(new int[1] { 41110 }, "NX1005", Strings.NX1005_Description, 1u, DeviceCategories.NextoFamilyId)
	{
	}
}
