/*
 * Modbus task contract: task object, its Guid, a settable name, and argument-free Create, Remove
 * and ApplyModbusParameters; the suppression lets the property keep the keyword-like name Object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.TaskConfig;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
	public interface IModbusTask
	{
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
			Justification = "This is the correct name for this property")]
		ITaskObject Object { get; }
		Guid ObjectId { get; }
		string Name { get; set; }

		void Create();
		void Remove();
        void ApplyModbusParameters();
    }
}
