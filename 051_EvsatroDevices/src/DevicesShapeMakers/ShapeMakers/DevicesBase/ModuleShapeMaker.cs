namespace DevicesShapeMakers.ShapeMakers.DevicesBase
{
    using DevicesShapeMakers.Wrappers;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Nevron.Diagram;
    using ShapeMakerManager.Wrappers;

    /// <summary>
    /// Draws a module, marked while it is not connected to a rack.
    /// </summary>
    public class ModuleShapeMaker : DeviceShapeMaker, IModuleShapeWrapper
    {
        public ModuleShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }

        /// <summary>Gets a value indicating whether the shape shows the module as disconnected.</summary>
        public bool Disconnected { get; private set; }

        public void DrawDisconnectedSignal()
        {
            Disconnected = true;
        }

        public void RemoveDisconnectedSignal()
        {
            Disconnected = false;
        }

        /// <summary>
        /// Plugs the module's outward port into the port of its rack's slot.
        /// </summary>
        public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
        {
            var moduleData = ((ModuleBase)DeviceBaseWrapper.Device).ModuleData;
            if (moduleData?.Rack != null)
            {
                NShape rackShape = findShape(moduleData.Rack.UniqueId);
                if (rackShape != null)
                {
                    // The rack's child port index is taken as the slot number, so the rack's port
                    // order must follow its slot order.
                    OutwardConnector.Port.Connect(rackShape.Ports.GetChildAt(moduleData.RackSlot) as NPort);
                }
            }
        }
    }
}
