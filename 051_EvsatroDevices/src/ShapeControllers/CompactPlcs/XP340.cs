using System;
using System.Drawing;
using Evsatro.Devices.DeviceData.CompactPlcs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    /// <summary>
    /// Nexto Xpress controller; 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 4 AO, 1 Eth., 1 Serial, CANopen M. and Web Pages.
    /// </summary>
    public class XP340 : BaseCompactCpu
    {
        /// <summary>
        /// The Targed Identification ID for this one.
        /// </summary>
        public const string TargetIdentificationId = "160E A340";

        /// <summary>
        /// The Device Identification ID (without the Target).
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 0340";

        /// <summary>
        /// Initializes a new instance of the <see cref="XP340"/> class.
        /// </summary>
        public XP340()
            : base(new[] { 43000 }, "XP340", "Compact PLC 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 4 AO, 1 Eth., 1 Serial, CANopen M. and Web Pages")
        {
        }

        /// <inheritdoc/>
        public override sealed string DeviceId
        {
            get
            {
                // Built once from VendorId and "0340", without the Veltebex prefix substitution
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
                return typeof(XP340Data);
            }
        }

        /// <inheritdoc/>
        protected override Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            // The Weldera image is used unless the Veltebex brand is configured, which gets the
            // plain XP340 image.
            if (!isVeltebex)
            {
                return ImagesCache.XP340Weldera;
            }

            return ImagesCache.XP340;
        }
    }
}
