/*
 * Describes the NJ6020 RTD module: the vendor id plus " NJ6020" as identification, NJ6020Data as
 * data type, one slot in category 41210 of the Jet family, and installation guide help.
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

public class NJ6020 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NJ6020.htm";

	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " NJ6020";

	/// <summary>
	/// The getter returns the static identification no matter what was last assigned; the setter
	/// only forwards to the base.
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

	public override Type DeviceDataType => typeof(NJ6020Data);

	public override bool HasHelp => true;

	/// <summary>
	/// HelpFile concatenates the shared guide path and this model's page name.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + "Installation_Guide_NJ6020.htm";

	public NJ6020()
		: base(new int[1] { 41210 }, "NJ6020", "8 AI RTD Module", 1u, DeviceCategories.JetFamilyId)
	{
	}
}
