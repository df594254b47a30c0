using System;
using System.Drawing;
using Evsatro.Devices.DeviceData.CompactPlcs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    /// <summary>
    /// Nexto Xpress controller; 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 1 Eth., 1 Serial, CANopen M. and SoftMotion CNC.
    /// </summary>
    public class XP351 : BaseCompactSoftMotionCpu
    {
        /// <summary>
        /// The Targed Identification ID for this one.
        /// </summary>
        public const string TargetIdentificationId = "160E A351";

        /// <summary>
        /// The Device Identification ID (without the Target).
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 0351";

        /// <summary>
        /// Initializes a new instance of the <see cref="XP351"/> class.
        /// </summary>
        public XP351()
            : base(
                new[] { 43000 }, "XP351",
                "Compact PLC 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 1 Eth., 1 Serial, CANopen M. and SoftMotion CNC")
        {
        }

        /// <inheritdoc/>
        public override sealed string DeviceId
        {
            get
            {
                // Built once from VendorId and "0351", without the Veltebex prefix substitution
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
                return typeof(XP351Data);
            }
        }

        /// <inheritdoc/>
        protected override Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            // The same image is used for both brands; isVeltebex is ignored. The family comes from
            // BaseCompactSoftMotionCpu.
            return ImagesCache.XP351;
        }
    }
}
