/*
 * A bus expansion cable whose name and description come from resources and whose data type is
 * CustomCableData; it inherits its connection rules.
 */
using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
	/// <summary>
	/// 21V Bus Extension Cable
	/// </summary>
	public class CustomCable : BusExpansionCableBase
	{
		public CustomCable()
			: base(
			Strings.CustomCable_Name,
			Strings.CustomCable_Description)
		{
		}

		public override Type DeviceDataType
		{
			get
			{
				return typeof(CustomCableData);
			}
		}
	}
}
