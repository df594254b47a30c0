/*
 * Declares one shape maker class per accessory. Each is a DeviceShapeMaker whose constructor only
 * forwards the device wrapper and the wrapped shape, so everything each class does comes from the
 * base class and the classes differ only in their type. Adding an accessory means adding another
 * class of the same form.
 */
namespace DevicesShapeMakers.ShapeMakers.Accessories
{
    using DevicesShapeMakers.ShapeMakers.DevicesBase;
    using DevicesShapeMakers.Wrappers;
    using ShapeMakerManager.Wrappers;

    /// <summary>Draws the NX9100 accessory.</summary>
    public class NX9100ShapeMaker : DeviceShapeMaker
    {
        /// <summary>
        /// Both arguments go to the base unchanged; nothing is checked or stored here.
        /// </summary>
        public NX9100ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }

    /// <summary>Draws the NX9101 accessory.</summary>
    public class NX9101ShapeMaker : DeviceShapeMaker
    {
        public NX9101ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }

    /// <summary>Draws the NX9102 accessory.</summary>
    public class NX9102ShapeMaker : DeviceShapeMaker
    {
        public NX9102ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }

    /// <summary>Draws the NX9110 accessory.</summary>
    public class NX9110ShapeMaker : DeviceShapeMaker
    {
        /// <summary>
        /// Like the others, this class keeps no state beyond what DeviceShapeMaker holds.
        /// </summary>
        public NX9110ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }

    /// <summary>Draws the NX9120 accessory.</summary>
    public class NX9120ShapeMaker : DeviceShapeMaker
    {
        public NX9120ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }

    /// <summary>Draws the NX9121 accessory.</summary>
    public class NX9121ShapeMaker : DeviceShapeMaker
    {
        public NX9121ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }

    /// <summary>Draws the PX2612 accessory.</summary>
    public class PX2612ShapeMaker : DeviceShapeMaker
    {
        /// <summary>
        /// PX2612 derives from DeviceShapeMaker in the same way as the NX accessories and has no
        /// overrides.
        /// </summary>
        public PX2612ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }
}
