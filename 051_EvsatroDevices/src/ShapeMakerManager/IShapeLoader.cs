namespace ShapeMakerManager
{
    using DevicesShapeControllers.DevicesBase;

    /// <summary>
    /// Tells the shape handler which shape maker draws each device model.
    /// </summary>
    public interface IShapeLoader
    {
        /// <summary>
        /// Binds the device models to their shape makers.
        /// </summary>
        void Load(IShapeBuilder builder);
    }

    /// <summary>
    /// Collects the bindings of device models to shape makers.
    /// </summary>
    public interface IShapeBuilder
    {
        /// <summary>
        /// Makes the shapes of the device model <typeparamref name="TDevice"/> with <typeparamref name="TShapeMaker"/>.
        /// </summary>
        void Bind<TDevice, TShapeMaker>()
            where TDevice : IDeviceBase
            where TShapeMaker : class;
    }
}
