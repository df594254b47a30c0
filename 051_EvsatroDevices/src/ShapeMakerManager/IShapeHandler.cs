namespace ShapeMakerManager
{
    using System.Drawing;
    using DevicesShapeControllers.DevicesBase;
    using ShapeMakerManager.Wrappers;

    /// <summary>
    /// Joins the device models to the shapes the diagram draws: wraps a diagram shape, or makes the
    /// shape of a device, behind the wrappers the device models call.
    /// </summary>
    public interface IShapeHandler
    {
        /// <summary>
        /// Gets the size of a device's icon in the library.
        /// </summary>
        Size DefaultIconImageSize { get; }

        /// <summary>
        /// Wraps a shape of the diagram.
        /// </summary>
        IShapeWrapped WrapShape(object shapeObject);

        /// <summary>
        /// Makes the wrapper of a device, with a new shape of it.
        /// </summary>
        IDeviceShapeWrapper WrapShape(IDeviceBase device);

        /// <summary>
        /// Makes the wrapper of a device around a shape that is there.
        /// </summary>
        IDeviceShapeWrapper WrapShape(IDeviceBase device, IShapeWrapped shapeWrapped);

        /// <summary>
        /// Brings a shape of an older diagram to the form the device models match.
        /// </summary>
        IShapeWrapped AdjustShape(IShapeWrapped shapeWrapped);

        /// <summary>
        /// Keeps the device's shape from being deleted in the diagram.
        /// </summary>
        void ProtectFromDelete(IDeviceBase device);
    }
}
