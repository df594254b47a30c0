namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A source position inside a visualisation (element, property, input line, hotkey...), packed
    /// into one long; the numbered versions follow one another.
    /// </summary>
    public interface IVisualSourcePosition
    {
        /// <summary>The packed position.</summary>
        long Position { get; }
    }

    public interface IVisualSourcePosition2 : IVisualSourcePosition
    {
        /// <summary>Sets the number (index or id) of the element the position is in.</summary>
        void SetElementNumber(short iElementIndexOrID);
    }

    public interface IVisualSourcePosition3 : IVisualSourcePosition2
    {
    }

    public interface IVisualSourcePosition4 : IVisualSourcePosition3
    {
    }

    public interface IVisualSourcePosition5 : IVisualSourcePosition4
    {
    }

    public interface IVisualSourcePosition6 : IVisualSourcePosition5
    {
    }

    public interface IVisualSourcePosition7 : IVisualSourcePosition6
    {
    }

    public interface IVisualSourcePosition8 : IVisualSourcePosition7
    {
    }

    public interface IVisualSourcePosition9 : IVisualSourcePosition8
    {
    }
}
