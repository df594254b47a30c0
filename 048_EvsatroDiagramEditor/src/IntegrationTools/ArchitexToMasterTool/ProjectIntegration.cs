namespace IntegrationTools.ArchitexToMasterTool
{
    /// <summary>
    /// The project of an integration run, read from its JSON file: the redundancy choices and the
    /// files that list the devices, networks and code objects.
    /// </summary>
    public class ProjectIntegration
    {
        public bool IsHalfCluster { get; set; }

        public bool IsUsePanel { get; set; }

        public string ModulesFilePath { get; set; }

        public string RemotesFilePath { get; set; }

        public string ModulesOfRemotesFilePath { get; set; }

        public string NetsFilePath { get; set; }

        public string GVLsFilePath { get; set; }

        public string POUsFilePath { get; set; }
    }
}
