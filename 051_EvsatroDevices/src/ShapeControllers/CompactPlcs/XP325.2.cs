/*
 * Describes one compact CPU model: fixed device and target identifiers, data type XP325Data, help
 * enabled and a background image per OEM flag. The shape, label and tooltip are built by
 * BaseCompactCpu, which calls GetBackgroudBitmap and, because HasHelp is true, always adds the F1
 * hint.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Nevron.Diagram;
using Nevron.GraphicsCore;
using Evsatro.Configuration;
using Evsatro.Devices.DeviceData.CompactPlcs;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers.CompactPlcs
{
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1201:ElementsMustAppearInTheCorrectOrder",
        Justification = "TODO: Fix and remove this when possible.")]
    public class XP325 : BaseCompactCpu
    {
        [SuppressMessage(
            "StyleCop.CSharp.OrderingRules",
            "SA1203:ConstantsMustAppearBeforeFields",
            Justification = "TODO: Fix and remove this when possible.")]
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 0325";
        public const string TargetIdentificationId = "160E A325";

        public XP325()
            : base(
            new[] { 43000 },
            "XP325",
            "Compact PLC 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 4 AO, 1 Eth., 1 Serial and CANopen M.")
        {
        }

        /// <summary>
        /// The getter always yields DeviceIdentificationId; assigned values go only to the base
        /// property, and sealed keeps subclasses from altering this.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                return DeviceIdentificationId;
            }

            set
            {
                base.DeviceId = value;
            }
        }

        public override string TargetId
        {
            get { return TargetIdentificationId; }
        }

        public override Type DeviceDataType
        {
            get
            {
                return typeof(XP325Data);
            }
        }

        /// <summary>
        /// True picks the first cached image for this model, false the alternate one.
        /// </summary>
        protected override System.Drawing.Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            if (isVeltebex)
            {
                return ImagesCache.XP325;
            }
            else
            {
                return ImagesCache.XP325Weldera;
            }
        }

        /// <summary>
        /// Always true, so the base tooltip includes the F1 hint.
        /// </summary>
        public override bool HasHelp
        {
            get { return true; }
        }
    }
}
