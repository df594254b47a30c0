namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The input configuration of a visual element: what its inputs do.</summary>
    public interface IInputConfiguration
    {
        /// <summary>The element's input events, each with its actions.</summary>
        IInputEvent[] InputEvents { get; }
    }

    /// <summary>A visual element that builds its input configuration from its type description.</summary>
    public interface IVisualElem4 : IVisualElem
    {
        IInputConfiguration GetInputConfiguration(ITypeNodeTree descriptionTree);
    }
}
