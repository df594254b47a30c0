/*
 * Describes shapes that receive a unique index and report a variable to declare by name, type and
 * initialization text, plus an optional helper variable. AbstractShape keeps the index from
 * Initialize for subclasses and reports no helper variable unless a subclass overrides it.
 */
namespace PELTELOR.ElreVia.VisualPaintCommands.Shapes
{
    /// <summary>
    /// A static shape of a visualization; the code generator declares its variables.
    /// </summary>
    public interface IShape
    {
        void Initialize(int iUniqueIndex);

        IShapeVariableToDeclare Variable { get; }

        IShapeVariableToDeclare OptionalHelperVariable { get; }
    }

    public interface IRectangularShape
    {
        System.Drawing.Rectangle Rectangle { get; set; }
    }

    public interface IShapeVariableToDeclare
    {
        string VariableName { get; }

        string Type { get; }

        string Initialization { get; }
    }

    public abstract class AbstractShape : IShape
    {
        /// <summary>
        /// 0 until Initialize is called.
        /// </summary>
        protected int _iUniqueIndex;

        public void Initialize(int iUniqueIndex)
        {
            _iUniqueIndex = iUniqueIndex;
        }

        public abstract IShapeVariableToDeclare Variable { get; }

        public virtual IShapeVariableToDeclare OptionalHelperVariable
        {
            get { return null; }
        }
    }
}
