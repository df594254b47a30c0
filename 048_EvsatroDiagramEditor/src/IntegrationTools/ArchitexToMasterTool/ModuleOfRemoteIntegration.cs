namespace IntegrationTools.ArchitexToMasterTool
{
    using System;

    /// <summary>
    /// A module of a PROFIBUS remote head in an integration file; HeadName names its head.
    /// </summary>
    public class ModuleOfRemoteIntegration
    {
        public Guid IntegrationGuid { get; set; }

        public bool Modified { get; set; }

        public string Name { get; set; }

        public string HeadName { get; set; }

        public string ModuleId { get; set; }

        public string PontoModuleBase { get; set; }
    }
}
