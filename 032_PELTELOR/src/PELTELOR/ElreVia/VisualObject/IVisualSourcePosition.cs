namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A source position inside a visualisation (element, property, input line, hotkey...), packed
    /// into one long; the numbered versions follow one another.
    /// </summary>
    public interface IVisualSourcePosition
    {
        /// <summary>The packed position (set to decode a position given as a number).</summary>
        long Position { get; set; }
    }

    public interface IVisualSourcePosition2 : IVisualSourcePosition
    {
        /// <summary>Sets the number (index or id) of the element the position is in.</summary>
        void SetElementNumber(short iElementIndexOrID);

        /// <summary>Marks the position as one in the element's type node with the id.</summary>
        void SetTypeNodeId(short id);

        /// <summary>Marks the position as the element's name.</summary>
        void SetElementName(bool bValue);

        /// <summary>Marks the position as one in the element's configured input.</summary>
        void SetConfiguredInput(bool bValue);

        /// <summary>Marks the position as one of the compiled code.</summary>
        void SetCompilePosition(bool bValue);

        /// <summary>The input event of a configured-input position.</summary>
        int ConfiguredInputEventNr { get; set; }

        /// <summary>The action (within the event) of a configured-input position.</summary>
        int ConfiguredInputActionNr { get; set; }

        /// <summary>The action data of a configured-input position.</summary>
        int ConfiguredInputActionData { get; set; }
    }

    public interface IVisualSourcePosition3 : IVisualSourcePosition2
    {
        /// <summary>Whether the position is one of the hotkeys.</summary>
        bool HotkeyPosition { get; }

        /// <summary>Whether the position is one of the visualisation's input definition.</summary>
        bool VisuInputdefinition { get; }
    }

    public interface IVisualSourcePosition4 : IVisualSourcePosition3
    {
    }

    public interface IVisualSourcePosition5 : IVisualSourcePosition4
    {
    }

    public interface IVisualSourcePosition6 : IVisualSourcePosition5
    {
        /// <summary>Whether the position is the conversion of a value.</summary>
        bool IsSubValueConversion { get; set; }
    }

    public interface IVisualSourcePosition7 : IVisualSourcePosition6
    {
    }

    public interface IVisualSourcePosition8 : IVisualSourcePosition7
    {
        /// <summary>The number (index or id) of the element the position is in; negative where it is in none.</summary>
        short ElementNumber { get; }

        /// <summary>Whether the position is in one of the element's type nodes.</summary>
        bool IsTypeNodePosition { get; }

        /// <summary>The type node id of a type node position.</summary>
        short TypeNodeId { get; }

        /// <summary>Whether the position is in the element's configured input.</summary>
        bool ConfiguredInput { get; }

        /// <summary>Whether the position is the element's name.</summary>
        bool ElementName { get; }

        /// <summary>Whether the position is specific to the element's type; gives that position.</summary>
        bool IsElementSpecificPosition(out ushort usPosition);

        /// <summary>Whether the position is the visualisation's background.</summary>
        bool VisuBackground { get; }

        /// <summary>Whether the position is the background's color.</summary>
        bool IsVisuBackgroundColor { get; }

        /// <summary>Whether the position is the background's image.</summary>
        bool IsVisuBackgroundImage { get; }

        /// <summary>Marks the position as the line of the visualisation's input definition.</summary>
        void SetVisuInputLine(int nLine);
    }

    public interface IVisualSourcePosition9 : IVisualSourcePosition8
    {
        /// <summary>Whether the position is a sub value (the expression of a constant).</summary>
        bool IsSubValue { get; set; }
    }
}
