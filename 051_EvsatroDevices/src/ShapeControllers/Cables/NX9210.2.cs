/*
 * A bus expansion cable using resource strings for name and description and NX9210Data as its data
 * type; rules are inherited.
 */
using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
	/// <summary>
	/// 21V Bus Extension Cable
	/// </summary>
	public class NX9210 : BusExpansionCableBase
    {
		public NX9210()
			: base(
			Strings.NX9210_Name,
			Strings.NX9210_Description)
		{
		}

		public override Type DeviceDataType
		{
			get
			{
				return typeof(NX9210Data);
			}
		}
	}
}
