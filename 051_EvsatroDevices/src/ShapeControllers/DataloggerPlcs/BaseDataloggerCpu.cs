using System;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ShapeControllers.DataloggerPlcs
{
    /// <summary>
    /// Base for all Datalogger Controllers (CPUs).
    /// </summary>
    public abstract class BaseDataloggerCpu : BaseCompactCpu
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDataloggerCpu"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device Categories.</param>
        /// <param name="name">The device name.</param>
        /// <param name="description">The device description.</param>
        public BaseDataloggerCpu(int[] deviceCategories, string name, string description)
            : base(deviceCategories, name, description)
        {
        }

        /// <inheritdoc/>
        public override Guid Family
        {
            get
            {
                // Datalogger CPUs report this family instead of the Nexto Xpress family that
                // BaseCompactCpu returns. The value is the same for both brands.
                return DeviceCategories.NextoDataloggerFamilyId;
            }
        }
    }
}
