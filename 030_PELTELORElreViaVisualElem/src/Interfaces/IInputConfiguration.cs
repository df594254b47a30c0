namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The input configuration of a visual element: what its inputs do.</summary>
    public interface IInputConfiguration
    {
        /// <summary>The element's input events, each with its actions.</summary>
        IInputEvent[] InputEvents { get; }

        /// <summary>The element's complex inputs, each handled by its input function block.</summary>
        IComplexInput[] ComplexInputs { get; }

        /// <summary>Whether the element has the standard input handling (it can be waited on without configured inputs).</summary>
        bool StandardInputhandling { get; }
    }

    /// <summary>An input configuration whose events' actions are set through it (on its element).</summary>
    public interface IInputConfiguration2 : IInputConfiguration
    {
        void SetInputActions(IInputEvent intputEvent, System.Collections.Generic.IEnumerable<IInputAction> inputActions);
    }

    /// <summary>A visual element that builds its input configuration from its type description.</summary>
    public interface IVisualElem4 : IVisualElem
    {
        IInputConfiguration GetInputConfiguration(ITypeNodeTree descriptionTree);

        /// <summary>New guids for the language model entries the element generates of its own (a copy must not share them).</summary>
        void UpdateElementSpecificLanguageModelGuids();
    }
}
