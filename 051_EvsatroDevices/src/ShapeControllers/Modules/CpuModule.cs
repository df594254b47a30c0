using System;
using CodeBase.Customization;
using static CodeBase.Customization.Oem;
using NextoSet;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// CPU Shape Controller
    /// </summary>
    /// <seealso cref="ModuleBase" />
    public abstract class CpuModule : ModuleBase, ICpuBase, IProfileConstraints
    {
        /// <summary>
        /// The device type identifier for CPUs.
        /// </summary>
        public static readonly int DeviceTypeId = 40003;

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuModule"/> class.
        /// </summary>
        /// <param name="name">The device type name in CoDeSys Device Repository.</param>
        /// <param name="description">The description.</param>
        /// <param name="family">The family to which this device belongs.</param>
        /// <param name="moduleSize">Size of the module (in slot units).</param>
        protected CpuModule(string name, string description, Guid family, uint moduleSize = 2)
            : this(new[] { 43000 }, name, description, family, moduleSize)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuModule" /> class.
        /// </summary>
        /// <param name="deviceCategories">The device categories. See <see cref="DeviceCategories"/> for a list of valid values.</param>
        /// <param name="name">The device type name in CoDeSys Device Repository.</param>
        /// <param name="description">The description.</param>
        /// <param name="slots">The number of slots this device occupies.</param>
        /// <param name="family">The family to which this device belongs.</param>
        protected CpuModule(int[] deviceCategories, string name, string description, uint slots, Guid family)
            : base(deviceCategories, name, description, slots, family)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuModule" /> class.
        /// </summary>
        /// <param name="deviceCategories">The device categories. See <see cref="DeviceCategories" /> for a list of valid values.</param>
        /// <param name="name">The device type name in CoDeSys Device Repository.</param>
        /// <param name="description">The description.</param>
        /// <param name="family">The family to which this device belongs.</param>
        /// <param name="moduleSize">Size of the module (in slot units).</param>
        protected CpuModule(int[] deviceCategories, string name, string description, Guid family, uint moduleSize = 2)
            : base(deviceCategories, name, description, moduleSize, family)
        {
        }

        /// <summary>
        /// Gets the target identificationId for this specific device.
        /// </summary>
        public abstract string TargetId { get; }

        /// <summary>
        /// Gets the default profile.
        /// </summary>
        public virtual string DefaultProfile => "Fast";

        /// <summary>
        /// Gets a value indicating whether [redundancy require additional module].
        /// </summary>
        public virtual bool RedundancyRequireAdditionalModule => false;

        /// <summary>
        /// Gets the target CPU features.
        /// </summary>
        public virtual TargetCpuFeatures TargetCpuFeatures => TargetCpuFeatures.CheckOuterUpdates;

        /// <summary>
        /// Determines whether it is possible update to PLC.
        /// </summary>
        /// <param name="deviceIdentification">The device identification.</param>
        /// <returns>
        ///   <c>true</c> if [it is possible update to PLC] [the specified device identification]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CanUpdateToPlc(_3S.ElreVia.Core.Device.IDeviceIdentification deviceIdentification)
        {
            // This defers to CpuHelper. It returns true when both sides are the OPC server target.
            // Otherwise it returns true only when the identification is non-null, reports type
            // 4096, and resolves to a CPU of the same family, with neither side a Modbus TCP head.
            // A null identification always gives false. It is virtual, so CPUs with other rules
            // override it.
            return CpuHelper.CanUpdateToPlc(this, deviceIdentification);
        }

        /// <summary>
        /// Determines whether the profile is available.
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        /// <returns>
        ///   <c>true</c> if [it is available] [the specified profile name]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsProfileAvailableForCpu(string profileName)
        {
            // By default a CPU accepts only profiles of the Safety kind; any other kind gives
            // false. A CPU that supports other kinds must override this method.
            // ModbusTcpHeadHelper gives the matching check for the Modbus TCP head kind.
            // DefaultProfile is a separate property and is not checked against this rule.
            return Oem.Profiles.IsProfileKind(profileName, ProjectProfileKinds.Safety);
        }
    }
}
