/*
 * Reads the slave's settings and its modules' I/O bit sizes from connector parameter sets into
 * plain DPDevice and ModuleConfig records. The public LoadDevice finds the used slave child
 * connector through ConfigManager, then reads parameters 100 to 103 and 106 from it. When asked,
 * it also collects modules by walking from the Module master connectors, through their child
 * devices, to each used Module child connector. The compile-time size check and the
 * object-creation handler both use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorProfibusSlave.Util;

namespace _3S.ElreVia.DeviceEditorProfibusSlave
{
    class DPDeviceData
    {

	    internal DPDevice LoadDevice(int projectHandle, Guid deviceGuid, bool loadModules)
	    {
	        IDeviceManagerInfo deviceInfo = APEnvironment.DeviceMgr.CreateInfo(projectHandle, deviceGuid);
	        return LoadDevice(deviceInfo, loadModules);
	    }

	    /// <summary>
	    /// Returns null when the device has no used slave child connector. modules stays null
	    /// unless loadModules is true.
	    /// </summary>
	    internal DPDevice LoadDevice(IDeviceManagerInfo deviceInfo, bool loadModules)
	    {
	        IConnector slaveCon = ConfigManager.FindPBDeviceChildConnector(deviceInfo);
	        if (slaveCon != null)
	        {
                DPDevice device = LoadDevice(slaveCon);
	            if (loadModules)
	            {
	                device.modules = LoadModules(deviceInfo);
	            }
	            return device;
	        }

	        return null;
        }
        
        /// <summary>
        /// Modules are added in connector order, then child-device order, then child-connector
        /// order. Child connectors without a plugged module are skipped.
        /// </summary>
        private List<ModuleConfig> LoadModules(IDeviceManagerInfo deviceInfo)
        {
            List<ModuleConfig> modules = new List<ModuleConfig>();

            foreach (IConnector modCon in deviceInfo.FindConnectors(ModuleTypeID.Module, ConnectorRole.Master)) {
                IEnumerable<IDeviceManagerInfo> childrenInfo = APEnvironment.DeviceMgr.GetChildDevices(modCon);
                foreach (IDeviceManagerInfo childInfo in childrenInfo) {
                    IEnumerable<IConnector> children = childInfo.FindConnectors(ModuleTypeID.Module, ConnectorRole.Child);
                    foreach (IConnector interChild in children) {
                        if (ConfigManager.CheckChildConnectorUsed(interChild)) {
                            ModuleConfig module = LoadModule(interChild);
                            modules.Add(module);
                        }
                    }
                }
            }
            return modules;
        }

		/// <summary>
		/// Reads the module's byte array from parameter 256. Input and output bit sizes come from
		/// parameters 4096 and 8192 and stay 0 when a parameter is absent.
		/// </summary>
		private ModuleConfig LoadModule(IConnector moduleCon)
		{
			IParameterSet2 ps2 = moduleCon.HostParameterSet as IParameterSet2;
			ParameterSetAdapter parSetAdapter = new ParameterSetAdapter(ps2);
			
			ModuleConfig module = new ModuleConfig();
            module.ioConfig = (byte[])parSetAdapter.ReadArray<byte>(256);
            IParameter inputParameter = ps2.GetParameter(4096);
            if (inputParameter != null)
            {
                module.inputBitSize = (int)inputParameter.GetBitSize();
            }
            IParameter outputParameter = ps2.GetParameter(8192);
            if (outputParameter != null)
            {
                module.outputBitSize = (int)outputParameter.GetBitSize();
            }
			return module;
		}







        private DPDevice LoadDevice(IConnector slaveCon)
        {
			DPDevice device = new DPDevice();
			ParameterSetAdapter parSetAdapter = new ParameterSetAdapter(slaveCon.HostParameterSet as IParameterSet2);
				
			// read device parameters from the generic parameters of the GS-File
			device.address = (byte)parSetAdapter.ReadNumber<byte>(100);
			device.baudrate = (uint)parSetAdapter.ReadNumber<UInt32>(101);
			// Parameters 102 and 103 overwrite the 244 defaults, so a stored 0 reaches
			// CheckDeviceData, which then falls back to 244.
			device.maxInputLen = parSetAdapter.ReadNumber<UInt16>(102).NumericValue;
			device.maxOutputLen = parSetAdapter.ReadNumber<UInt16>(103).NumericValue;

			
			// A missing parameter 106 sets isModularStation to false, overriding the class default
			// of true.
			if (slaveCon.HostParameterSet.GetParameter(106) != null)
			{
				device.isModularStation = (bool)parSetAdapter.ReadBool(106);
			} else {
				device.isModularStation = false;
			}
			
            return device;
        }
    }

    /// <summary>
    /// The defaults apply only until LoadDevice fills the fields. modules is null unless loaded.
    /// </summary>
    class DPDevice
    {
        internal byte address;
        internal uint baudrate;
        internal List<ModuleConfig> modules; // only if loaded!
		internal ushort maxInputLen = 244;
		internal ushort maxOutputLen = 244;
		internal bool isModularStation = true;
    }

    class ModuleConfig
    {
        internal byte[] ioConfig;
        internal int inputBitSize;
        internal int outputBitSize;
    }
}
