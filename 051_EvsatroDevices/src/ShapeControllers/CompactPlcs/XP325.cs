using System;
using System.Drawing;
using Evsatro.Devices.DeviceData.CompactPlcs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    /// <summary>
    /// Nexto Xpress controller; 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 4 AO, 1 Eth., 1 Serial and CANopen M.
    /// </summary>
    public class XP325 : BaseCompactCpu
    {
        /// <summary>
        /// The Targed Identification ID for this one.
        /// </summary>
        public const string TargetIdentificationId = "160E A325";

        /// <summary>
        /// The Device Identification ID (without the Target).
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 0325";

        /// <summary>
        /// Initializes a new instance of the <see cref="XP325"/> class.
        /// </summary>
        public XP325()
            : base(
                new[] { 43000 }, "XP325",
                "Compact PLC 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 4 AO, 1 Eth., 1 Serial and CANopen M.")
        {
        }

        /// <inheritdoc/>
        public override sealed string DeviceId
        {
            get
            {
                // Built once from VendorId and "0325", without the Veltebex prefix substitution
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
                return typeof(XP325Data);
            }
        }

        /// <inheritdoc/>
        protected override Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            // The Weldera image is used unless the Veltebex brand is configured, which gets the
            // plain XP325 image.
            if (!isVeltebex)
            {
                return ImagesCache.XP325Weldera;
            }

            return ImagesCache.XP325;
        }
    }
}
