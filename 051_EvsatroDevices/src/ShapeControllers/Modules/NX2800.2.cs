/*
 * Describes the NX2800 module of the Nexto family: one slot in category 41120, NX2800Data as data
 * type and an identification prefix chosen by the OEM customization. It overrides no help members.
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

public class NX2800 : ModuleBase, IHasDeviceDescription
{
	/// <summary>
	/// Under Veltebex this gives "00CE 2800"; otherwise it is the vendor id followed by " 2800".
	/// </summary>
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 2800";

	/// <summary>
	/// The getter returns DeviceIdentificationId whatever the setter last passed to the base.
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

	public override Type DeviceDataType => typeof(NX2800Data);

	public NX2800()
		: base(new int[1] { 41120 }, "NX2800", "4 DO Safe Module", 1u, DeviceCategories.NextoFamilyId)
	{
	}
}
