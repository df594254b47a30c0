namespace IntegrationTools.ArchitexToMasterTool
{
    using System;

    /// <summary>
    /// A PROFIBUS remote head in an integration file, placed under the master of the given name or
    /// guid.
    /// </summary>
    public class RemoteIntegration
    {
        public Guid IntegrationGuid { get; set; }

        public bool Modified { get; set; }

        public string Name { get; set; }

        public string DeviceIdentificationId { get; set; }

        public string MasterName { get; set; }

        public Guid MasterIntegrationGuid { get; set; }

        public int SlaveAddress { get; set; }

        public byte NextoRack { get; set; }
    }
}
