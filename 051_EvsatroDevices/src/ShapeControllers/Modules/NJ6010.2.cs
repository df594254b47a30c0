/*
 * Describes the NJ6010 thermocouple module: a vendor-prefixed identification string, NJ6010Data as
 * data type, one slot in category 41210 of the Jet family, and help from an installation guide
 * page.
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

public class NJ6010 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NJ6010_NJ6011.htm";

	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6010";

	/// <summary>
	/// Reads ignore any value set; only the base receives it.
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

	public override Type DeviceDataType => typeof(NJ6010Data);

	public override bool HasHelp => true;

	/// <summary>
	/// The page name also contains NJ6011, so this model opens a guide named for two models.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + "Installation_Guide_NJ6010_NJ6011.htm";

	public NJ6010()
		: base(new int[1] { 41210 }, "NJ6010", "8 AI Thermocouple Module", 1u, DeviceCategories.JetFamilyId)
	{
	}
}
