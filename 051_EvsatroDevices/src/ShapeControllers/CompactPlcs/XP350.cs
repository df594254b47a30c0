using System;
using System.Drawing;
using Evsatro.Devices.DeviceData.CompactPlcs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    /// <summary>
    /// Nexto Xpress controller; 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 1 Eth., 1 Serial, CANopen M. and SoftMotion.
    /// </summary>
    public class XP350 : BaseCompactSoftMotionCpu
    {
        /// <summary>
        /// The Targed Identification ID for this one.
        /// </summary>
        public const string TargetIdentificationId = "160E A350";

        /// <summary>
        /// The Device Identification ID (without the Target).
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 0350";

        /// <summary>
        /// Initializes a new instance of the <see cref="XP350"/> class.
        /// </summary>
        public XP350()
            : base(
                new[] { 43000 }, "XP350",
                "Compact PLC 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 1 Eth., 1 Serial, CANopen M. and SoftMotion")
        {
        }

        /// <inheritdoc/>
        public override sealed string DeviceId
        {
            get
            {
                // Built once from VendorId and "0350", without the Veltebex prefix substitution
                // done in FormatDeviceIdentificationId.
                return DeviceIdentificationId;
            }
        }

        /// <inheritdoc/>
        public override string TargetId
        {
            get
            {
                // A constant target code, returned unchanged for both brands.
                return TargetIdentificationId;
            }
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                return typeof(XP350Data);
            }
        }

        /// <inheritdoc/>
        protected override Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            // The Weldera image is used unless the Veltebex brand is configured, which gets the
            // plain XP350 image. The family comes from BaseCompactSoftMotionCpu.
            if (!isVeltebex)
            {
                return ImagesCache.XP350Weldera;
            }

            return ImagesCache.XP350;
        }
    }
}
