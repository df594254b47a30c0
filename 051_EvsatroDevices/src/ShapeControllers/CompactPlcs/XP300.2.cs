/*
 * Describes one compact CPU model: its fixed device and target identifiers, its data type
 * XP300Data, its help flag and its background image. CreateNewShape in BaseCompactCpu calls
 * GetBackgroudBitmap with the OEM flag, and because HasHelp is true the shape's tooltip always
 * includes the F1 search hint.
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
    public class XP300 : BaseCompactCpu
    {
        [SuppressMessage(
            "StyleCop.CSharp.OrderingRules",
            "SA1203:ConstantsMustAppearBeforeFields",
            Justification = "TODO: Fix and remove this when possible.")]
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 0300";
        public const string TargetIdentificationId = "160E A300";  

        public XP300()
            : base(
            new[] { 43000 },
            "XP300",
            "Compact PLC 16 DI, 16 DOT, 1 Eth. and 1 Serial")
        {
        }

        /// <summary>
        /// The getter always returns DeviceIdentificationId; a value that is set goes to the base
        /// property but is not read back here, and sealed stops subclasses from changing this.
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
                return typeof(XP300Data);
            }
        }

        /// <summary>
        /// True selects the first cached image for this model, false the alternate one.
        /// </summary>
        protected override System.Drawing.Bitmap GetBackgroudBitmap(bool isVeltebex)
        {
            if (isVeltebex)
            {
                return ImagesCache.XP300;
            }
            else
            {
                return ImagesCache.XP300Weldera;
            }
        }

        /// <summary>
        /// Always true, which makes BaseCompactCpu add the F1 hint to the tooltip.
        /// </summary>
        public override bool HasHelp
        {
            get { return true; }
        }
    }
}
