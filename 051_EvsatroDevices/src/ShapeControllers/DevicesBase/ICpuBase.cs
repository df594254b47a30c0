using _3S.ElreVia.Core.Device;
using NextoSet;
using System;
using DevicesShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Base class for all CPUs, be it CPU devices or modules, or without target ids like System Devices
    /// </summary>
    public interface ICpuBase : IDeviceBase
    {
        /// <summary>
        /// The full target id (vendor, target family, target id and target version)
        /// </summary>
        string TargetId { get; }

        /// <summary>
        /// The target family guid to filter against
        /// </summary>
        Guid Family { get; }

        /// <summary>
        /// Gets whether or not this device has the ability to support online change of a project. Only NextoController CPU devices implement this interface member.
        /// all other hardware that extend <see cref="ICpuBase"/> should return None
        /// </summary>
        TargetCpuFeatures TargetCpuFeatures { get; }

        /// <summary>
        /// The type of the device data the CPU's devices hold.
        /// </summary>
        Type DeviceDataType { get; }
    }
}
