namespace IntegrationTools.ArchitexToMasterTool
{
    /// <summary>
    /// A POU of an integration file, with its structured text.
    /// </summary>
    public class PouIntegration : IECCodeObjectIntegration
    {
        public string CodeContent { get; set; }
    }
}
