/*
 * A bus expansion cable that takes its name and description from resources and uses NX9202Data;
 * connection rules are inherited.
 */
using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
	/// <summary>
	/// 21V Bus Extension Cable
	/// </summary>
	public class NX9202 : BusExpansionCableBase
	{
		public NX9202()
			: base(
			Strings.NX9202_Name,
			Strings.NX9202_Description)
		{
		}

		public override Type DeviceDataType
		{
			get
			{
				return typeof(NX9202Data);
			}
		}
	}
}
