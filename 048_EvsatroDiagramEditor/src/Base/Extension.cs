/*
 * Adds shortcuts from a device interface to its shape maker, its base wrapper and its Nevron
 * shape, all reached through the device's ShapeWrapper.
 */
#region namespaces

using DevicesShapeControllers.DevicesBase;
using DevicesShapeMakers.ShapeMakers.DevicesBase;
using DevicesShapeMakers.Wrappers;
using Nevron.Diagram;
using Evsatro.Devices.ShapeControllers.DevicesBase;

#endregion

namespace Evsatro.DiagramEditor.Base
{
    public static class Extension
    {
        /// <summary>
        /// Each path casts the argument to DeviceBase, so any other IDeviceBase implementation
        /// throws InvalidCastException. The generic form also throws when the maker is not of the
        /// requested type.
        /// </summary>
        public static DeviceShapeMaker ToShapeMaker(this IDeviceBase deviceBase)
        {
            return (DeviceShapeMaker)((DeviceBase)deviceBase).ShapeWrapper.ShapeMakerObject;
        }

        public static TShapeMaker ToShapeMaker<TShapeMaker>(this IDeviceBase deviceBase) where TShapeMaker : DeviceShapeMaker
        {
            return (TShapeMaker)deviceBase.ToShapeMaker();
        }

        public static IDeviceBaseWrapper ToBaseWrapper(this IDeviceBase deviceBase)
        {
            return ToShapeMaker(deviceBase).DeviceBaseWrapper;
        }

        public static NShape GetShape(this IDeviceBase deviceBase)
        {
            return (NShape)((DeviceBase)deviceBase).ShapeWrapper.ShapeWrapped.ShapeObject;
        }
    }
}
