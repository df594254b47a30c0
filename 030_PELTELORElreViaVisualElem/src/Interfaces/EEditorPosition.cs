namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// A place in an element's own editor (a trend's variable list) that a source position of the element names. The
    /// places of a list's entries take the entry's index in their low 12 bits (see the editor position calculator).
    /// </summary>
    public enum EEditorPosition : ushort
    {
        None = 0,

        /// <summary>The variable name of a trend's variable.</summary>
        eVSEditor_TrendVariableName = 0x1000,

        /// <summary>The visibility expression of a trend's variable.</summary>
        eVSEditor_TrendVariableVisibility = 0x2000,

        /// <summary>The channel list (the trend variables' names), as the visualization names it.</summary>
        ChannelList = eVSEditor_TrendVariableName,

        /// <summary>The channel range (the trend variables' visibility), as the visualization names it.</summary>
        ChannelRange = eVSEditor_TrendVariableVisibility
    }
}
