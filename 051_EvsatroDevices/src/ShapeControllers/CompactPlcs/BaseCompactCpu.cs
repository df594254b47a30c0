using System;
using System.Drawing;
using _3S.ElreVia.Core.Device;
using CodeBase.Customization;
using NextoSet;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    /// <summary>
    /// Base for all Compact Controllers (CPUs).
    /// </summary>
    public abstract class BaseCompactCpu : DeviceBase, ICpuBase, IHasDeviceDescription, IHasFamily, IProfileConstraints, IProjectUpdateConstraints
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCompactCpu"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device Categories.</param>
        /// <param name="name">The device name.</param>
        /// <param name="description">The device description.</param>
        public BaseCompactCpu(int[] deviceCategories, string name, string description)
            : base(deviceCategories, name, description)
        {
        }

        /// <inheritdoc/>
        public abstract string TargetId { get; }

        /// <inheritdoc/>
        public virtual Guid Family
        {
            get
            {
                // The default family for compact CPUs. Datalogger and SoftMotion bases override
                // it.
                return DeviceFamilies.NextoXpressFamilyId;
            }
        }

        /// <inheritdoc/>
        public string DefaultProfile
        {
            // The same fixed profile name is used for every compact CPU.
            get { return "Fast"; }
        }

        /// <inheritdoc/>
        public TargetCpuFeatures TargetCpuFeatures
        {
            get { return TargetCpuFeatures.Any; }
        }

        /// <inheritdoc/>
        public bool IsProfileAvailableForCpu(string profileName)
        {
            // A profile is offered only when it is of the User kind.
            return CodeBase.Customization.Oem.Profiles.IsProfileKind(profileName, ProjectProfileKinds.User);
        }

        /// <inheritdoc/>
        public override Bitmap GetBackgroundImage()
        {
            // The configuration is loaded from disk on every call rather than taken from the
            // cached copy in DeviceBase, and its brand flag selects the image.
            var config = OEMCustomization.LoadFromDefaultPath();
            return GetBackgroudBitmap(config.IsVeltebex);
        }

        /// <inheritdoc/>
        public bool CanUpdateToPlc(IDeviceIdentification deviceIdentification)
        {
            // The update decision is left entirely to CpuHelper.
            return CpuHelper.CanUpdateToPlc(this, deviceIdentification);
        }

        /// <summary>
        /// Convenient method that returns an image by brand.
        /// </summary>
        /// <param name="isVeltebex">A value indicating whether is to return the Veltebex brand.</param>
        /// <returns>The device image.</returns>
        protected abstract Bitmap GetBackgroudBitmap(bool isVeltebex);
    }
}
