namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>
    /// Written from its callers (032's VisualizationChecker, 026's InputVariablesChecker; no file held it): a screen whose
    /// parameters are determined before its elements' assignments are collected.
    /// </summary>
    public interface IVisualisationIECParameterAccess3
    {
        void DetermineVisualizationParameters();
    }
}
