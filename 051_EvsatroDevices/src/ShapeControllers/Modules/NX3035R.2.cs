/*
 * Describes the redundancy variant of the NX3035 CPU. It shares the NX3035 target string and web
 * search key but has its own DeviceId, NX3035RData as its data type, and the RedundancyCapability
 * feature flag.
 */
using System;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using NextoSet;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// Nexto CPU with redundancy support
    /// </summary>
    public class NX3035R : CpuModule
    {
        public const string TargetIdentificationId = "160E A035";
        public static readonly string DeviceIdentificationId = String.Concat(ProductOEMCustomization.VendorId, " 3035R");

        public NX3035R()
            : base("NX3035R", "333Mhz CPU, 512 Mb FLASH, 512 Mb RAM, 6 Ethernet, 1 Serial Channels with Redundancy Capability", DeviceCategories.NextoFamilyId, 4)
        {
        }

        /// <summary>
        /// Returns the plain NX3035 name instead of this class's own name as the search key.
        /// </summary>
        public sealed override string WebSearchKey { get { return "NX3035"; } }

        public sealed override string DeviceId
        {
            get { return DeviceIdentificationId; }
        }

        public sealed override string TargetId
        {
            get { return TargetIdentificationId; }
        }

        public override Type DeviceDataType
        {
            get { return typeof(NX3035RData); }
        }

		/// <summary>
		/// This is the only feature reported. Other CPU modules that do not override this property
		/// get whatever the base default is.
		/// </summary>
		public override TargetCpuFeatures TargetCpuFeatures
		{
			get
			{
				return TargetCpuFeatures.RedundancyCapability;
			}
		}
    }
}
