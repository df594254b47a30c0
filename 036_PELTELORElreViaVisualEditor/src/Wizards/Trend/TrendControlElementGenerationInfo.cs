namespace PELTELOR.ElreVia.VisualEditor.Wizards.Trend
{
    /// <summary>
    /// Written from its callers: one element the trend wizard's dialog asks to generate: which one,
    /// where, under which instance name, and whether it is inserted new (else the element already
    /// attached to the trend is replaced).
    /// </summary>
    internal sealed class TrendControlElementGenerationInfo
    {
        internal TrendControlElement m_ControlElement;
        internal AttachedElementLocation m_location;
        internal bool m_bInsert;
        internal TrendControlVisuElement m_visuElement;
        internal string m_stInstanceName;
    }
}
