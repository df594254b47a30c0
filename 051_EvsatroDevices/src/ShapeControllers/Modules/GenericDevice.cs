/*
 * Module whose device id is whatever the caller passes, kept in its own field rather than in the
 * base, with Data viewing ModuleData as GenericDeviceData. The parameterless form uses an empty
 * id, the name GenericDevice and two slots.
 */
using System;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Modules;

public class GenericDevice : ModuleBase, IHasDeviceDescription
{
	private string _deviceId;

	public GenericDeviceData Data => ModuleData as GenericDeviceData;

	public override sealed string DeviceId
	{
		get
		{
			return _deviceId;
		}
		set
		{
			_deviceId = value;
		}
	}

	public override Type DeviceDataType => typeof(GenericDeviceData);

	public GenericDevice()
		: this(string.Empty, "GenericDevice", string.Empty, 2u)
	{
	}

	public GenericDevice(string deviceId, string name, string description, uint slots)
		: base(name, description, slots, DeviceCategories.NextoFamilyId)
	{
		// Zero, one or two slots pass; three or more throw before the id is stored.
		if (slots > 2u)
		{
			throw new ArgumentOutOfRangeException("slots", "Can't handle Generic device with more than 2 slots");
		}
		_deviceId = deviceId;
	}
}
