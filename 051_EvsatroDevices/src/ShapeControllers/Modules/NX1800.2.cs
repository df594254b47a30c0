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

public class NX1800 : ModuleBase, IHasDeviceDescription
{
	/// <summary>
	/// Uses "00CE" under Veltebex and the vendor id otherwise, giving for example "00CE 1800". The
	/// value is fixed at type initialization.
	/// </summary>
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 1800";

	/// <summary>
	/// Reads always return the static identifier; writes reach only base.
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

	public override Type DeviceDataType => typeof(NX1800Data);

	/// <summary>
	/// The description comes from resources rather than a literal.
	/// </summary>
	public NX1800()
		: base(new int[1] { 41110 }, "NX1800", Strings.NX1800_Description, 1u, DeviceCategories.NextoFamilyId)
	{
	}
}
