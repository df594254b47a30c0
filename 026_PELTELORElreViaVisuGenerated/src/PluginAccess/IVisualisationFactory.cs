namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>Creates the running screens and dialogs of a visualisation.</summary>
    public interface IVisualisationFactory
    {
        IVisualisationIEC CreateVisualization(IVisualisationFactoryCreateArguments arguments);

        IVisualisationDialogIEC CreateVisualizationDialog(IVisualisationFactoryCreateArguments arguments);
    }

    /// <summary>The IEC instance of a visualisation opened as a dialog.</summary>
    public interface IVisualisationDialogIEC : IVisualisationIEC
    {
    }
}
