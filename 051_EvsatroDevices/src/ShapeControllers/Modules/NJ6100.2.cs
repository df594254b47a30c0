/*
 * Describes the NJ6100 output module: vendor-prefixed identification, NJ6100Data as data type,
 * installation guide help, and one slot in the Jet family under category 41220, unlike the 41210
 * used by NJ6000, NJ6005, NJ6010 and NJ6020.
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

public class NJ6100 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NJ6100.htm";

	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6100";

	/// <summary>
	/// Setting DeviceId hands the value to the base, yet reading it still yields
	/// DeviceIdentificationId.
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

	public override Type DeviceDataType => typeof(NJ6100Data);

	public override bool HasHelp => true;

	/// <summary>
	/// Help resolves to the shared guide path followed by Installation_Guide_NJ6100.htm.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + "Installation_Guide_NJ6100.htm";

	public NJ6100()
		: base(new int[1] { 41220 }, "NJ6100", "4 AO Voltage/Current Module 16 Bits", 1u, DeviceCategories.JetFamilyId)
	{
	}
}
