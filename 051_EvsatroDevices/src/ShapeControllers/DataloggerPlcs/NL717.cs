using System;
using System.Drawing;
using Evsatro.Devices.DeviceData.DataloggerPlcs;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.DataloggerPlcs
{
    /// <summary>
    /// Datalogger Nexto Xtra CPU; 8 DI, 4 I AI, 1 Eth., 1 Serial; 1 Lora Module.
    /// </summary>
    public class NL717 : BaseDataloggerCpu
    {
        /// <summary>
        /// The Targed Identification ID for this one.
        /// </summary>
        public const string TargetIdentificationId = "160E A717";

        /// <summary>
        /// The Device Identification ID (without the Target).
        /// </summary>
        public static readonly string DeviceIdentificationId = $"{ProductOEMCustomization.VendorId} 0717";

        /// <summary>
        /// Initializes a new instance of the <see cref="NL717"/> class.
        /// </summary>
        public NL717()
            : base(
                new[] { 43000 },
                "NL717",
                "Datalogger 8 DI, 4 I AI, 1 Eth., 1 Serial, 1 Lora Module")
        {
        }

        /// <inheritdoc/>
        public override sealed string DeviceId
        {
            get
            {
                // Built once, when the type is initialized, from VendorId and the fixed suffix
                // "0717". This does not go through FormatDeviceIdentificationId, so the Veltebex
                // prefix is never applied.
                return DeviceIdentificationId;
            }
        }

        /// <inheritdoc/>
        public override string TargetId
        {
            get
            {
                return TargetIdentificationId;
            }
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                return typeof(NL717Data);
            }
        }

        /// <inheritdoc/>
        protected override Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            // The same image is used for both brands; isVeltebex is ignored.
            return ImagesCache.NL717;
        }
    }
}
