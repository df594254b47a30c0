/*
 * Runs once all system instances are available, and syncs DeviceBuilder and the device repository
 * with the installed device descriptions. Each relevant description with a master tool connector
 * and a compatible version is registered in DeviceBuilder. The others are collected as invalid.
 * Each name in Configurations.DevicesToRemove is then dropped from DeviceBuilder. The newest
 * description of that device, plus its CPU target's description, is added to the invalid list.
 * Finally, every collected identification is removed from the device repository.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

using CodeBase;
using CodeBase.Customization.Oem;
using Evsatro.Devices;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
	[TypeGuid("{a3c53f8e-8669-4f0b-aab8-28f3ad7c1ec6}")]
	[SystemInterface("Evsatro.DiagramEditor.Plugin.DevicesLoader")]
	// ReSharper disable once InconsistentNaming
	public class DevicesLoader : ISystemInstanceRequiresInitialization
	{
		public void OnAllSystemInstancesAvailable()
		{
			LoadDevices();
		}
		
		private void LoadDevices()
		{
			List<IDeviceIdentification> invalidDevices = new List<IDeviceIdentification>();
			foreach (IDeviceDescription deviceDescription in CoDeSysDeviceHelper.GetRelevantDevices())
			{
				var master = Devices.Configurations.Helpers.ParameterHelper.GetMasterToolConnector(deviceDescription);
				if (master != null && CoDeSysDeviceHelper.IsDeviceVersionCompatible(master.GetDeviceObject(), true))
				{
					int[] categories = deviceDescription.DeviceInfo.Categories;
					var param = Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2231369729L, master);
					// If the connector parameter is absent, one application is assumed. Otherwise
					// the value is parsed as an invariant-culture integer, and uint.Parse throws
					// on text that is not numeric or is negative.
					uint applications = (uint) (param == null ? 1 : uint.Parse(param.Value, NumberStyles.Integer, CultureInfo.InvariantCulture));
					DeviceBuilder.AddRepositoryDeviceInformation(
						deviceDescription.DeviceInfo.Name,
						deviceDescription.DeviceInfo.Description,
						applications,
						deviceDescription.DeviceIdentification.Id,
						deviceDescription.DeviceIdentification.Type,
						categories,
						deviceDescription.DeviceIdentification.Version);
				}
				else
				{
					// #35404: Missing version parameter -> Cannot check compatibility
					if (master == null)
					{
						VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.LibraryBrowserFactory_MissingVersionParameter, deviceDescription.DeviceIdentification.Id));
					}
					
					invalidDevices.Add(deviceDescription.DeviceIdentification);
				}
			}

			if (Configurations.DevicesToRemove != null)
			{
				foreach (var deviceName in Configurations.DevicesToRemove)
				{
					// The name is matched case-insensitively, and only the first matching device
					// type is taken.
					var deviceType = DeviceBuilder.DeviceList.Where(x => x.Name.Equals(deviceName.Value, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

					if (deviceType != null)
					{
						// The DeviceBuilder entry is removed even when the DeviceId is empty or no
						// description is found. In that case nothing is added to the repository
						// removal list.
						if (!string.IsNullOrEmpty(deviceType.DeviceId))
						{
							var deviceDescription = DeviceHelper.GetNewestDeviceDescription(deviceType.DeviceId);
							if (deviceDescription != null)
							{
								invalidDevices.Add(deviceDescription.DeviceIdentification);
								var cpu = deviceType as Devices.ShapeControllers.DevicesBase.ICpuBase;
								if (cpu != null)
								{
									var runTimeSystemDeviceDescription = DeviceHelper.GetNewestDeviceDescription(cpu.TargetId);
									if (runTimeSystemDeviceDescription != null)
									{
										invalidDevices.Add(runTimeSystemDeviceDescription.DeviceIdentification);
									}
								}
							}
						}

						DeviceBuilder.RemoveDeviceBase(deviceType.GetType());
					}
				}
			}
			
			if (invalidDevices.Count > 0)
			{
				// The repository is looked up only when there is something to remove.
				var deviceRepository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>();
				foreach (IDeviceIdentification device in invalidDevices)
				{
					deviceRepository.RemoveDevice(device, null);
				}
			}
		}
	}
}
