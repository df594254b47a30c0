using System;
using System.Drawing;
using Evsatro.Devices.DeviceData.CompactPlcs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    /// <summary>
    /// Nexto Xpress controller; 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 1 Eth., 1 Serial and CANopen M.
    /// </summary>
    public class XP315 : BaseCompactCpu
    {
        /// <summary>
        /// The Targed Identification ID for this one.
        /// </summary>
        public const string TargetIdentificationId = "160E A315";

        /// <summary>
        /// The Device Identification ID (without the Target).
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 0315";

        /// <summary>
        /// Initializes a new instance of the <see cref="XP315"/> class.
        /// </summary>
        public XP315()
            : base(
                new[] { 43000 }, "XP315",
                "Compact PLC 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 1 Eth., 1 Serial and CANopen M.")
        {
        }

        /// <inheritdoc/>
        public override sealed string DeviceId
        {
            get
            {
                // Built once from VendorId and "0315", without the Veltebex prefix substitution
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
                return typeof(XP315Data);
            }
        }

        /// <inheritdoc/>
        protected override Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            // The Weldera image is used unless the Veltebex brand is configured, which gets the
            // plain XP315 image.
            if (!isVeltebex)
            {
                return ImagesCache.XP315Weldera;
            }

            return ImagesCache.XP315;
        }
    }
}
