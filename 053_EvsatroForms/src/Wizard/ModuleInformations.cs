/*
 * Lazily loads and caches facts about one device, identified by the id given to the constructor.
 * The device description is fetched on first use and feeds both the identification and the master
 * tool connector. The connector in turn supplies the three integer counts, each read from its own
 * connector parameter. Each value is worked out on its first access and kept in a field.
 */
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Forms.Wizard
{
	public class ModuleInformations
	{
		string _deviceId;
		IDeviceIdentification _deviceIdentification;
		IDeviceDescription _deviceDescription;
		/// <summary>
		/// -1 marks a count not yet read, so a count actually read as -1 is not kept and is read
		/// again on every access.
		/// </summary>
		int _numberOfIOPoints = -1;
		int _numberOfModuleSlots = -1;
		int _currentConsuption = -1;
		IConnector _masterToolConnector;

		public ModuleInformations(String deviceId)
		{
			_deviceId = deviceId;
		}

		public IDeviceIdentification DeviceIdentification
		{
			get
			{
				if(_deviceIdentification == null)
				{
					_deviceIdentification = DeviceDescription.DeviceIdentification;
				}
				return _deviceIdentification;
			}
		}

		public IDeviceDescription DeviceDescription
		{
			get
			{
				// Null marks the description as not loaded yet, so a null lookup result is retried
				// on the next access.
				if(_deviceDescription == null)
				{
					_deviceDescription = CoDeSysDeviceHelper.GetNewestDeviceDescription(40065, _deviceId);
				}
				return _deviceDescription;
			}
		}

		public int NumberOfIOPoints
		{
			get
			{
				if(_numberOfIOPoints == -1)
				{
					_numberOfIOPoints = GetNumberOfIOPoints();
				}
				return _numberOfIOPoints;
			}
		}

		public int NumberOfModuleSlots
		{
			get
			{
				if(_numberOfModuleSlots == -1)
				{
					_numberOfModuleSlots = GetNumberOfModuleSlots();
				}
				return _numberOfModuleSlots;
			}
		}

		public int CurrentConsuption
		{
			get
			{
				if(_currentConsuption == -1)
				{
					_currentConsuption = GetCurrentConsuption();
				}
				return _currentConsuption;
			}
		}

		/// <summary>
		/// Shared by the three count readers, so the connector is looked up once for all of them.
		/// </summary>
		IConnector MasterToolConnector
		{
			get
			{
				if(_masterToolConnector == null)
				{
					_masterToolConnector = ParameterHelper.GetMasterToolConnector(DeviceDescription);
				}
				return _masterToolConnector;
			}
		}

		private int GetNumberOfIOPoints()
		{
			int result = 0;
			// With no connector or no matching parameter the count stays 0, and that 0 is cached
			// like any real value.
			if(MasterToolConnector != null)
			{
				IParameter parameter = ParameterHelper.GetConnectorParameter(2231369731L, MasterToolConnector);
				if(parameter != null)
				{
					result = ParameterHelper.GetIntegerValue(parameter, result);
				}
			}
			return result;
		}

		private int GetNumberOfModuleSlots()
		{
			int result = 0;
			if(MasterToolConnector != null)
			{
				IParameter parameter = ParameterHelper.GetConnectorParameter(2231369729L, MasterToolConnector);
				if(parameter != null)
				{
					result = ParameterHelper.GetIntegerValue(parameter, result);
				}
			}
			return result;
		}

		private int GetCurrentConsuption()
		{
			int result = 0;
			if(MasterToolConnector != null)
			{
				IParameter parameter = ParameterHelper.GetConnectorParameter(2231369728L, MasterToolConnector);
				if(parameter != null)
				{
					result = ParameterHelper.GetIntegerValue(parameter, result);
				}
			}
			return result;
		}
	}
}
