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
        ChannelRange = eVSEditor_TrendVariableVisibility,

        /// <summary>A trace variable's name, as the trace's code generation names it.</summary>
        VariableName = eVSEditor_TrendVariableName,

        /// <summary>A trace variable's visibility, as the trace's code generation names it.</summary>
        VisibilityVariableName = eVSEditor_TrendVariableVisibility,

        /// <summary>The trace's trigger variable.</summary>
        TriggerVariable = 0x3000,

        /// <summary>The trace's recording condition.</summary>
        Condition = 0x4000,

        /// <summary>A trend variable's additional settings.</summary>
        AdditionalSettings = 0x5000,

        /// <summary>The trace's recording condition, as the refactoring names it.</summary>
        RecordCondition = Condition,

        /// <summary>A trace variable's name, as the refactoring names it.</summary>
        Variable = VariableName,

        /// <summary>A trace variable's visibility, as the refactoring names it.</summary>
        VisibilityVariable = VisibilityVariableName,

        /// <summary>The visibility value of a trend variable's display settings (the trend's code generation writes
        /// it at AdditionalSettings).</summary>
        RecordCondDefValue = AdditionalSettings,

        /// <summary>The variable name of a trend variable's display settings.</summary>
        RecordCondDefVariable = 0x6000,

        /// <summary>The trace's trigger variable, as the refactoring information names it.</summary>
        epTriggerVariable = TriggerVariable,

        /// <summary>The trace's recording condition, as the refactoring information names it.</summary>
        epConditionVariable = Condition,

        /// <summary>A trace variable's name, as the refactoring information names it.</summary>
        epVariableList = VariableName,

        /// <summary>A trace variable's visibility, as the refactoring information names it.</summary>
        epVisibilitySwitchVariable = VisibilityVariableName,

        /// <summary>The trace's recording condition, as the cross references name it.</summary>
        ConditionVariable = Condition,

        /// <summary>A trace variable's name, as the cross references name it.</summary>
        TraceyMgrVariable = VariableName,

        /// <summary>A trace variable's visibility, as the cross references name it.</summary>
        TraceyMgrVariableVisibility = VisibilityVariableName,

        /// <summary>The variable name of a trend variable's display settings, as the cross references name it.</summary>
        TrendElement = RecordCondDefVariable,

        /// <summary>The trace's trigger variable, as the visualisation checker names it.</summary>
        eP_TriggerVariable = TriggerVariable,

        /// <summary>The trace's recording condition, as the visualisation checker names it.</summary>
        eP_NullTriggerCondition = Condition,

        /// <summary>A trace variable's name, as the visualisation checker names it.</summary>
        eP_TraceVariableName = VariableName,

        /// <summary>A trace variable's visibility, as the visualisation checker names it.</summary>
        eP_TraceVariableCondition = VisibilityVariableName
    }
}
