namespace ShapeMakerManager.Wrappers
{
    /// <summary>
    /// A shape of the diagram as the device models see it.
    /// </summary>
    public interface IShapeWrapped
    {
        string Name { get; }
    }

    /// <summary>
    /// The shape of one device in the diagram.
    /// </summary>
    public interface IDeviceShapeWrapper
    {
        IShapeWrapped ShapeWrapped { get; }

        /// <summary>
        /// Shows the device's current name on its shape.
        /// </summary>
        void UpdateName();
    }

    /// <summary>
    /// The shape of a module.
    /// </summary>
    public interface IModuleShapeWrapper : IDeviceShapeWrapper
    {
        void DrawDisconnectedSignal();

        void RemoveDisconnectedSignal();
    }

    /// <summary>
    /// The shape of a cable.
    /// </summary>
    public interface ICableShapeWrapper : IDeviceShapeWrapper
    {
        void ApplyShapeFormatting();
    }
}
