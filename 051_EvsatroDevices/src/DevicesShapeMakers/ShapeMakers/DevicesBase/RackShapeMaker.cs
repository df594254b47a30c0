/*
 * Rebuilds a rack's slot connections on the diagram. It walks the rack's per-slot device list and
 * connects each device's outward port to the rack shape's port with the same index.
 */
namespace DevicesShapeMakers.ShapeMakers.DevicesBase
{
    using System;
    using DevicesShapeMakers.Wrappers;
    using Evsatro.Devices;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Nevron.Diagram;
    using ShapeMakerManager.Wrappers;

    /// <summary>Draws a rack.</summary>
    public class RackShapeMaker : DeviceShapeMaker
    {
        public RackShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }

        /// <summary>
        /// Plugs the device in each of the rack's slots into the slot's port; a device that takes
        /// several slots is plugged into its first.
        /// </summary>
        public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
        {
            var rackData = ((RackBase)DeviceBaseWrapper.Device).Data;
            // Holds the last device connected, so consecutive slots with the same guid connect
            // only once, at the first slot. For example, [A, A, empty, B] sends A to port 0 and B
            // to port 3.
            Guid previousDevice = Guid.Empty;
            Guid[] devices = rackData.GetDeviceList();
            for (int i = 0; i < devices.Length; i++)
            {
                if (!devices[i].Equals(Guid.Empty) && !previousDevice.Equals(devices[i]))
                {
                    NShape deviceShape = findShape(devices[i]);
                    // A guid with no shape on the diagram is skipped and does not become the
                    // previous device.
                    if (deviceShape != null)
                    {
                        var device = (DeviceShapeMaker)DeviceBuilder.GetDevice(deviceShape, rackData.Configuration).ShapeWrapper.ShapeMakerObject;
                        device.OutwardConnector.Port.Connect(Shape.Ports.GetChildAt(i) as NPort);
                        previousDevice = deviceShape.UniqueId;
                    }
                }
            }
        }
    }
}
