/*
 * Describes the NJ6005 mixed module: its identification is the vendor id plus " NJ6005", its data
 * type is NJ6005Data, help points to its installation guide page, and it takes one slot in
 * category 41210 of the Jet family, like NJ6000.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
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

public class NJ6005 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NJ6005.htm";

	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6005";

	/// <summary>
	/// Reads always give the static identification; assignments only reach the base property.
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

	public override Type DeviceDataType => typeof(NJ6005Data);

	public override bool HasHelp => true;

	/// <summary>
	/// The help path is the shared InstallationGuideHelpPath with the page name written out in
	/// full.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + "Installation_Guide_NJ6005.htm";

	public NJ6005()
		: base(new int[1] { 41210 }, "NJ6005", "6 AI / 4 AO Voltage/Current Mixed Module 12 Bits", 1u, DeviceCategories.JetFamilyId)
	{
	}
}
