/*
 * Describes the PX2612 accessory shape: its description comes from resources and its data type is
 * PX2612Data. The redundancy panel image serves as both its library icon and its background. It
 * connects only where the base rules allow and the target is an AL2317.
 */
using System;
using System.Drawing;
using Evsatro.Devices.ShapeControllers.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Accessories
{
    /// <summary>
    /// Model the shape properties of PX2612
    /// </summary>
    public class PX2612 : DevicesBase.AccessoryBase
    {
        /// <summary>
        /// Constructor to instantiate new PX2612 object
        /// </summary>
        public PX2612()
            : base("PX2612", Strings.PX2612_Description)
        { }

        public override Type DeviceDataType
        {
            get
            {
                return typeof(DeviceData.Accessories.PX2612Data);
            }
        }

        public override Bitmap GetDeviceIconForLibrary()
        {
            Bitmap deviceIcon;
            Graphics gdi;
            Point BackGroundInset, Inset;
            // Of the helper's outputs only deviceIcon is returned; the graphics object and inset
            // points are not used here.
            InternalGetDeviceIconForLibrary(ImagesCache.RedundancyPanel, out deviceIcon, out gdi, out BackGroundInset, out Inset);
            return deviceIcon;
        }

        public override Bitmap GetBackgroundImage()
        {
            return ImagesCache.RedundancyPanel;
        }

        public override bool CanConnectTo(DevicesBase.DeviceBase deviceBase)
        {
            if (!base.CanConnectTo(deviceBase))
                return false;
            // The as cast succeeds for AL2317 and any subclass of it.
            return (deviceBase as AL2317 != null);
        }
    }
}
