/*
 * A bus expansion cable with resource-based name and description and data type NX9205Data; it
 * keeps the inherited connection rules.
 */
using System;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
	/// <summary>
	/// 21V Bus Extension Cable
	/// </summary>
	public class NX9205 : BusExpansionCableBase
    {
		public NX9205()
			: base(
			Strings.NX9205_Name,
			Strings.NX9205_Description)
		{
		}

		public override Type DeviceDataType
		{
			get
			{
				return typeof(NX9205Data);
			}
		}
	}
}
