namespace IntegrationTools.ArchitexToMasterTool
{
    /// <summary>
    /// A global variable list of an integration file.
    /// </summary>
    public class GvlIntegration : IECCodeObjectIntegration
    {
    }
}
