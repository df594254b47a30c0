namespace IntegrationTools.ArchitexToMasterTool
{
    /// <summary>
    /// An IEC code object of an integration file: its name, declarations and the project folder it
    /// goes in.
    /// </summary>
    public class IECCodeObjectIntegration
    {
        public string Name { get; set; }

        public string Folder { get; set; }

        public string VarDeclarationContent { get; set; }
    }
}
