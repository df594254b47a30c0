/*
 * Describes the NX6014 current input module with HART: one slot in category 41210 within the Nexto
 * family, NX6014Data as its data type, and installation guide help.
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

public class NX6014 : ModuleBase, IHasDeviceDescription
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1303:ConstFieldNamesMustBeginWithUpperCaseLetter", Justification = "TODO: Fix and remove this when possible.")]
	private const string installationGuide = "Installation_Guide_NX6014.htm";

	/// <summary>
	/// Always uses the vendor id, with no Veltebex branch, so it stays vendor-prefixed under every
	/// customization.
	/// </summary>
	public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 6014";

	/// <summary>
	/// Reads always yield DeviceIdentificationId, so a value given to the setter is passed only to
	/// the base property.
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

	public override Type DeviceDataType => typeof(NX6014Data);

	public override bool HasHelp => true;

	/// <summary>
	/// The page name is spelled out instead of using installationGuide; both hold
	/// Installation_Guide_NX6014.htm, so keep them in step.
	/// </summary>
	public override string HelpFile => ModuleBase.InstallationGuideHelpPath + "Installation_Guide_NX6014.htm";

	public NX6014()
		: base(new int[1] { 41210 }, "NX6014", "8 AI Current Module with HART", 1u, DeviceCategories.NextoFamilyId)
	{
	}
}
