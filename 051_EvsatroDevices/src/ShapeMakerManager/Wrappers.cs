namespace ShapeMakerManager.Wrappers
{
    /// <summary>
    /// A shape of the diagram as the device models see it.
    /// </summary>
    public interface IShapeWrapped
    {
        string Name { get; }

        /// <summary>The id that ties the shape to its device's saved data.</summary>
        System.Guid UniqueId { get; set; }

        /// <summary>The plugs of the shape (cables have two, at their ends).</summary>
        Nevron.Diagram.NPlugCollection Plugs { get; }

        /// <summary>A new wrapped copy of the shape, for another instance of the device.</summary>
        IShapeWrapped Rewrap();

        /// <summary>The diagram's own shape object.</summary>
        object ShapeObject { get; }

        /// <summary>The top-left corner of the shape in the diagram.</summary>
        System.Drawing.PointF Location { get; set; }

        float Width { get; }

        float Height { get; }

        /// <summary>The drawing order: a shape with a lower ZOrder is drawn under one with a higher.</summary>
        int ZOrder { get; set; }

        object Tag { get; set; }

        /// <summary>The middle of the shape in the diagram; setting it moves the shape.</summary>
        System.Drawing.PointF Center { get; set; }
    }

    /// <summary>
    /// The shape of one device in the diagram.
    /// </summary>
    public interface IDeviceShapeWrapper
    {
        IShapeWrapped ShapeWrapped { get; }

        /// <summary>The shape maker that draws the device.</summary>
        object ShapeMakerObject { get; }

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
