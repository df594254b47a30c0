using System;
using System.Drawing;
using Evsatro.Devices.DeviceData.CompactPlcs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    /// <summary>
    /// Nexto Xpress controller; 16 DI, 16 DOT, 1 Eth., 1 Serial and CANopen M.
    /// </summary>
    public class XP300 : BaseCompactCpu
    {
        /// <summary>
        /// The Targed Identification ID for this one.
        /// </summary>
        public const string TargetIdentificationId = "160E A300";

        /// <summary>
        /// The Device Identification ID (without the Target).
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 0300";

        /// <summary>
        /// Initializes a new instance of the <see cref="XP300"/> class.
        /// </summary>
        public XP300()
            : base(
                new[] { 43000 }, "XP300",
                "Compact PLC 16 DI, 16 DOT, 1 Eth., 1 Serial and CANopen M.")
        {
        }

        /// <inheritdoc/>
        public override sealed string DeviceId
        {
            get
            {
                // Built once from VendorId and "0300", without the Veltebex prefix substitution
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
                return typeof(XP300Data);
            }
        }

        /// <inheritdoc/>
        protected override Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            // The Weldera image is used unless the Veltebex brand is configured, which gets the
            // plain XP300 image.
            if (!isVeltebex)
            {
                return ImagesCache.XP300Weldera;
            }

            return ImagesCache.XP300;
        }
    }
}
