using System;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    /// <summary>
    /// Base for all Soft Motion Compact Controllers (CPUs).
    /// </summary>
    public abstract class BaseCompactSoftMotionCpu : BaseCompactCpu
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCompactSoftMotionCpu"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device Categories.</param>
        /// <param name="name">The device name.</param>
        /// <param name="description">The device description.</param>
        public BaseCompactSoftMotionCpu(int[] deviceCategories, string name, string description)
            : base(deviceCategories, name, description)
        {
        }

        /// <inheritdoc/>
        public override Guid Family
        {
            get
            {
                // SoftMotion CPUs report this family instead of the Nexto Xpress default, whatever
                // the brand.
                return DeviceCategories.NextoSoftMotionFamilyId;
            }
        }
    }
}
