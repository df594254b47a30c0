namespace IntegrationTools.ArchitexToMasterTool
{
    using System;

    /// <summary>
    /// A module of the controller's rack in an integration file; an empty IntegrationGuid marks a
    /// new module.
    /// </summary>
    public class DeviceIntegration
    {
        public Guid IntegrationGuid { get; set; }

        public bool Modified { get; set; }

        public string Name { get; set; }

        public string DeviceIdentificationId { get; set; }

        public int RackSlot { get; set; }

        public bool IsCPU { get; set; }

        public bool IsRedundant { get; set; }
    }
}
