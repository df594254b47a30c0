// Written from their callers (032's VisualizationChecker, no file held them): the expressions the checker gathers from a
// visualisation, each with its text, whether it is a statement, its source position (as the code generation and the
// cross references place it) and the element (or hotkey) it belongs to; and the reference to an element.
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElement;
using PELTELOR.ElreVia.VisualObjectChecking;
using PELTELOR.ElreVia.VisuGenerated;

namespace PELTELOR.ElreVia.VisualObject.VisualizationChecking
{
    internal class ElementReference : IVisualizationElementReference
    {
        public ElementReference(IVisualElem elem)
        {
            Element = elem;
        }

        public IVisualElem Element { get; }
    }

    /// <summary>An expression at a source position in the context of an element.</summary>
    internal abstract class ElementExprementInfo : IExprementInfo
    {
        protected ElementExprementInfo(string stExprement, bool bIsStatement, long lPosition, IVisualizationExprementContext context)
        {
            Exprement = stExprement;
            IsStatement = bIsStatement;
            Position = lPosition;
            ExprementContext = context;
        }

        public long Position { get; }

        public short PositionLength => 0;

        public string Exprement { get; }

        public bool IsStatement { get; }

        public IVisualizationExprementContext ExprementContext { get; }

        /// <summary>The compile position of the element at the index (as the element's not installed error has it).</summary>
        protected static VisualSourcePosition ElementPosition(int iElemIndex)
        {
            VisualSourcePosition position = VisualSourcePosition.GetCompilePositionForElement(new VisualElemIndexOrID { _iElemIndexOrID = iElemIndex });
            position.AnyGeneratedMethod = true;
            return position;
        }
    }

    /// <summary>The value of an element member an assignment gives, at the assignment's position.</summary>
    internal class NormalElemExpressionInfo : ElementExprementInfo
    {
        public NormalElemExpressionInfo(IAssignment2 assign, IVisualizationElementReference elem)
            : base(assign.Value.ToString(), false, assign.SourcePosition, elem)
        {
        }
    }

    /// <summary>The variable of a member shown through a conversion.</summary>
    internal class VariableWithConversionExprementInfo : ElementExprementInfo
    {
        public VariableWithConversionExprementInfo(IVariableWithConversion value, long lId, IVisualizationElementReference elem, IAssignment2 assign)
            : base(value.Variable, false, assign.SourcePosition, elem)
        {
        }
    }

    /// <summary>An assignment of a complex input (a table's, a trend's) of an element.</summary>
    internal class ComplexInputExpressionInfo : ElementExprementInfo
    {
        public ComplexInputExpressionInfo(IAssignment2 assign, IVisualizationElementReference elem, string stComplexInputName)
            : base(assign.Value.ToString(), false, assign.SourcePosition, elem)
        {
        }
    }

    /// <summary>The value a frame element gives a parameter of the visualisation it shows, at the parameter's type node.</summary>
    internal class FrameExpressionInfo : ElementExprementInfo
    {
        public FrameExpressionInfo(FrameParameterAssignmentInfo assign, IVisualizationElementReference elem, int iElemIndex)
            : base(assign.Value, false, TypeNodePosition(iElemIndex, assign.TypeNodeId), elem)
        {
        }

        private static long TypeNodePosition(int iElemIndex, short sTypeNodeId)
        {
            VisualSourcePosition position = ElementPosition(iElemIndex);
            position.TypeNodeId = sTypeNodeId;
            return position.Position;
        }
    }

    /// <summary>A variable or condition of a trace element, at its place in the trace's editor.</summary>
    internal class TraceVariableExpressionInfo : ElementExprementInfo
    {
        public TraceVariableExpressionInfo(IVisualizationElementReference elem, string stVariable, EEditorPosition eEditorPosition)
            : base(stVariable, false, EditorPosition(elem, eEditorPosition), elem)
        {
        }

        private static long EditorPosition(IVisualizationElementReference elem, EEditorPosition eEditorPosition)
        {
            VisualSourcePosition position = ElementPosition(((IVisualElem6)elem.Element).Id);
            position.SetElementSpecificPosition((ushort)eEditorPosition);
            return position.Position;
        }
    }

    /// <summary>The code of an input action of an element: event and action number, the snippet's tag in the low bits
    /// (as the cross references place it).</summary>
    internal class InputActionExprementInfo : ElementExprementInfo
    {
        public InputActionExprementInfo(IInputCodeSnippet snippet, IVisualizationElementReference elem, int iElemIndex, int iEventNr, int iActionIndex)
            : base(snippet.Code, snippet.IsStatement, InputPosition(iElemIndex, iEventNr, iActionIndex, snippet.Tag), elem)
        {
        }

        private static long InputPosition(int iElemIndex, int iEventNr, int iActionIndex, byte tag)
        {
            VisualSourcePosition position = ElementPosition(iElemIndex);
            position.SetConfiguredInput(true);
            position.ConfiguredInputEventNr = iEventNr;
            position.ConfiguredInputActionNr = iActionIndex;
            return position.Position | tag;
        }
    }

    /// <summary>The code of a hotkey's action, at the hotkey's position; the hotkey is its own context.</summary>
    internal class HotkeyInputActionExprementInfo : IExprementInfo, IVisualizationExprementContext
    {
        public HotkeyInputActionExprementInfo(IInputCodeSnippet snippet, long lHotkeyId)
        {
            Exprement = snippet.Code;
            IsStatement = snippet.IsStatement;
            VisualSourcePosition position = new VisualSourcePosition { CompilePosition = true, HotkeyPosition = true, IsHotkeyActionPosition = true };
            Position = position.Position | snippet.Tag;
        }

        public long Position { get; }

        public short PositionLength => 0;

        public string Exprement { get; }

        public bool IsStatement { get; }

        public IVisualizationExprementContext ExprementContext => this;
    }
}
