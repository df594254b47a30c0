/*
 * Wraps a diagram shape so the device models can read and set its name, id, position, size, order
 * and tag without the diagram types. Points are converted between PointF and NPointF on every
 * access. The handler is kept only to make a new shape with the same name.
 */
namespace ShapeMakerManager
{
    using System;
    using System.Drawing;
    using Nevron.Diagram;
    using Nevron.GraphicsCore;
    using ShapeMakerManager.Wrappers;

    /// <summary>
    /// A shape of the diagram as the device models see it.
    /// </summary>
    public class ShapeWrapped : IShapeWrapped
    {
        private readonly ShapeHandler _handler;

        private readonly NShape _shape;

        public ShapeWrapped(ShapeHandler handler, NShape shape)
        {
            _handler = handler;
            _shape = shape;
        }

        public string Name
        {
            get { return _shape.Name; }
        }

        public Guid UniqueId
        {
            get { return _shape.UniqueId; }
            set { _shape.UniqueId = value; }
        }

        public NPlugCollection Plugs
        {
            get { return _shape.Plugs; }
        }

        public object ShapeObject
        {
            get { return _shape; }
        }

        /// <summary>
        /// The getter returns a new PointF each time, so changing the returned value does not move
        /// the shape; assign the property instead.
        /// </summary>
        public PointF Location
        {
            get { return new PointF(_shape.Location.X, _shape.Location.Y); }
            set { _shape.Location = new NPointF(value.X, value.Y); }
        }

        public float Width
        {
            get { return _shape.Width; }
        }

        public float Height
        {
            get { return _shape.Height; }
        }

        public int ZOrder
        {
            get { return _shape.ZOrder; }
            set { _shape.ZOrder = value; }
        }

        public object Tag
        {
            get { return _shape.Tag; }
            set { _shape.Tag = value; }
        }

        public PointF Center
        {
            get { return new PointF(_shape.Center.X, _shape.Center.Y); }
            set { _shape.Center = new NPointF(value.X, value.Y); }
        }

        /// <summary>
        /// A new shape of the same device.
        /// </summary>
        public IShapeWrapped Rewrap()
        {
            // Asks the handler for a fresh shape named like this one; this wrapper and its shape
            // stay as they were.
            return new ShapeWrapped(_handler, _handler.NewShape(Name));
        }
    }
}
