namespace DevicesShapeMakers.ShapeMakers.DevicesBase
{
    using DevicesShapeMakers.Wrappers;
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
    }
}
