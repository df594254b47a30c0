using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.POUObject;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.Plugin.Specials.IOsConnector;

namespace Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads
{
    internal static class Helper
    {
        /// <summary>
        /// Check whether has CPU NX5100 module
        /// </summary>
        /// <param name="projectHandle">The project handle</param>
        /// <returns>True if have NX5100 module</returns>
        public static bool HasCpuNx5100(int projectHandle)
        {
            // A project without a CPU device yields false rather than throwing.
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            return cpuDevice != null && cpuDevice.DeviceIdentification.Id == NX5100.DeviceIdentificationId;
        }

        /// <summary>
        /// Check whether has PLC NX5100 device
        /// </summary>
        /// <param name="projectHandle">The project handle</param>
        /// <param name="ignoreSimulationMode">Device simulation mode or not</param>
        /// <returns>True if have NX5100 device</returns>
        public static bool HasPlcNx5100(int projectHandle, bool ignoreSimulationMode = true)
        {
            // The cast assumes any returned PLC device implements IDeviceObject5; a device that
            // does not would throw here.
            IDeviceObject5 plcDevice = (IDeviceObject5)CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
            if (plcDevice == null)
            {
                return false;
            }
            // With the default true, the identification ignores simulation mode, so a simulated
            // target still matches its real model.
            var id = ignoreSimulationMode ? plcDevice.DeviceIdentificationNoSimulation : plcDevice.DeviceIdentification;
            // The plcDevice null test is already settled above; only the Id comparison decides the
            // result.
            return plcDevice != null && id.Id == "160E A100";
        }

        /// <summary>
        /// Check whether has CPU NX5101 module
        /// </summary>
        /// <param name="projectHandle">The project handle</param>
        /// <returns>True if have NX5101 module</returns>
        public static bool HasCpuNx5101(int projectHandle)
        {
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            return cpuDevice != null && cpuDevice.DeviceIdentification.Id == NX5101.DeviceIdentificationId;
        }

        /// <summary>
        /// Check whether has PLC NX5101 device
        /// </summary>
        /// <param name="projectHandle">The project handle</param>
        /// <param name="ignoreSimulationMode">Device simulation mode or not</param>
        /// <returns>True if have NX5101 device</returns>
        public static bool HasPlcNx5101(int projectHandle, bool ignoreSimulationMode = true)
        {
            IDeviceObject5 plcDevice = (IDeviceObject5)CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
            if (plcDevice == null)
            {
                return false;
            }
            // Same simulation rule as HasPlcNx5100; only the compared Id differs.
            var id = ignoreSimulationMode ? plcDevice.DeviceIdentificationNoSimulation : plcDevice.DeviceIdentification;
            return plcDevice != null && id.Id == "160E A101";
        }

        /// <summary>
        /// Check whether applied for ModbusTCP head logic or not
        /// </summary>
        /// <param name="projectHandle">The project handle</param>
        /// <returns>True if is a ModbusTCP head project</returns>
        public static bool HasModbusTcpHeadCpu(int projectHandle)
        {
            // Checks the CPU device, whereas HasModbusTcpHeadTarget checks the PLC device; the two
            // can disagree when only one is present.
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            // True for either head model; a missing CPU device gives false.
            return cpuDevice != null && (cpuDevice.DeviceIdentification.Id == NX5100.DeviceIdentificationId
                || cpuDevice.DeviceIdentification.Id == NX5101.DeviceIdentificationId);
        }

        /// <summary>
        /// Check whether applied for ModbusTCP head logic or not
        /// </summary>
        /// <param name="projectHandle">The project handle</param>
        /// <param name="ignoreSimulationMode">Device simulation mode or not</param>
        /// <returns>True if is a ModbusTCP head project</returns>
        public static bool HasModbusTcpHeadTarget(int projectHandle, bool ignoreSimulationMode = true)
        {
            // Matches either head Id; the Id strings must stay in step with HasPlcNx5100 and
            // HasPlcNx5101.
            IDeviceObject5 plcDevice = (IDeviceObject5)CoDeSysDeviceHelper.GetNextoPlcDevice(projectHandle, false);
            if (plcDevice == null)
            {
                return false;
            }
            var id = ignoreSimulationMode ? plcDevice.DeviceIdentificationNoSimulation : plcDevice.DeviceIdentification;
            return plcDevice != null && (id.Id == "160E A100"
                || id.Id == "160E A101");
        }
    }
}
