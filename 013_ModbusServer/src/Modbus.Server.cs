using System.Linq;
using CodeBase.Mappings;
using System.IO.Ports;
using CodeBase.DeviceBinding;
using CodeBase.Grid;
using Modbus.Server;

namespace Modbus.Server
{
	/// <summary>
	/// Interface that inherits from the Device Service - DeviceBinding and all the methods of Device Service - DeviceBinding.
	/// </summary>
	public interface IModbusBaseDeviceBinding : IDeviceBinding
	{
		/// <summary>
		/// Gets or sets a value indicating whether the Modbus server must be running when the CPU is in STOP mode.
		/// </summary>
		bool KeepRunningOnCpuStop { get; set; }
	}
}
