/*
 * Describes one compact CPU model by its fixed identifiers, its data type XP315Data, its help flag
 * and its background image. BaseCompactCpu builds the shape: it passes the OEM flag to
 * GetBackgroudBitmap to choose the image, and because HasHelp is true the tooltip always carries
 * the F1 search hint.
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
    [SuppressMessage(
        "StyleCop.CSharp.OrderingRules",
        "SA1202:ElementsMustBeOrderedByAccess",
        Justification = "TODO: Fix and remove this when possible.")]
    public class XP315 : BaseCompactCpu
    {
        [SuppressMessage(
            "StyleCop.CSharp.OrderingRules",
            "SA1203:ConstantsMustAppearBeforeFields",
            Justification = "TODO: Fix and remove this when possible.")]
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 0315";
        public const string TargetIdentificationId = "160E A315";

        public XP315()
            : base(
            new[] { 43000 },
            "XP315",
            "Compact PLC 16 DI, 16 DOT, 5 V/I AI, 2 RTD AI, 1 Eth. and 1 Serial")
        {
        }

        /// <summary>
        /// The getter ignores stored values and always returns DeviceIdentificationId; a value that
        /// is set reaches only the base property, and sealed fixes this for subclasses.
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
                return typeof(XP315Data);
            }
        }

        /// <summary>
        /// True returns the first cached image for this model, false the alternate one.
        /// </summary>
        protected override System.Drawing.Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            if (isVeltebex)
            {
                return ImagesCache.XP315;
            }
            else
            {
                return ImagesCache.XP315Weldera;
            }
        }

        /// <summary>
        /// Always true, so the tooltip built by the base class gets the F1 hint.
        /// </summary>
        public override bool HasHelp
        {
            get { return true; }
        }
    }
}
