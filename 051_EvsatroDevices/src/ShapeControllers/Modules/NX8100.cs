/*
 * Describes the NX8100 redundant power supply module: two slots in category 48000 of the Nexto
 * family, which is also one of NX3004's two categories, with NX8100Data as its data type.
 */
using System;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules;

public class NX8100 : ModuleBase, IHasDeviceDescription
{
	/// <summary>
	/// Gives "00CE 8100" under Veltebex.
	/// </summary>
	public static readonly string DeviceIdentificationId = (ProductOEMCustomization.IsVeltebex ? "00CE" : ProductOEMCustomization.VendorId) + " 8100";

	/// <summary>
	/// The getter returns the static identification whatever was set.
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

	public override Type DeviceDataType => typeof(NX8100Data);

	public NX8100()
		: base(new int[1] { 48000 }, "NX8100", "30 W 24 Vdc Redundant Power Supply Module", 2u, DeviceCategories.NextoFamilyId)
	{
	}
}
