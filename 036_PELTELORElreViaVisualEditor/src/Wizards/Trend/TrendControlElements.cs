namespace PELTELOR.ElreVia.VisualEditor.Wizards.Trend
{
    /// <summary>
    /// Written from its callers: the instance names of the elements already attached to a trend
    /// (from its members) and their function block names, which the wizard's dialog starts from.
    /// </summary>
    internal struct TrendControlElements
    {
        internal string m_stDateRangeSelectorInstanceName;
        internal string m_stTimeSelectorInstanceName;
        internal string m_stLegendDisplayerInstanceName;
        internal string m_stDateRangeSelectorFbName;
        internal string m_stTimeSelectorFbName;
        internal string m_stLegendDisplayerFbName;
    }
}
