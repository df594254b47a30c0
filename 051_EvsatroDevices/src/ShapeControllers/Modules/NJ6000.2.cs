/*
 * Describes the NJ6000 module: a vendor-prefixed identification string fixed at type
 * initialization, NJ6000Data as its data type, an installation guide page as help, and one slot in
 * category 41210 of the Jet family.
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

public class NJ6000 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NJ6000.htm";

	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6000";

	/// <summary>
	/// The getter always returns DeviceIdentificationId, so a value given to the setter goes to the
	/// base property but is not read back here.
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

	public override Type DeviceDataType => typeof(NJ6000Data);

	public override bool HasHelp => true;

	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + "Installation_Guide_NJ6000.htm";

	public NJ6000()
		: base(new int[1] { 41210 }, "NJ6000", "8 AI Voltage/Current Module 16 Bits", 1u, DeviceCategories.JetFamilyId)
	{
	}
}
