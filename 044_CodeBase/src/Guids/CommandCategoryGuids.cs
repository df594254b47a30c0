using System;

namespace CodeBase.Guids
{
    /// <summary>
    /// Identifiers of the host's command categories the product puts its commands in.
    /// </summary>
    public static class CommandCategoryGuids
    {
        /// <summary>
        /// The host's device menu.
        /// </summary>
        public static readonly Guid DeviceCommandCategoryGuid = new Guid("{3b0d1a57-8c4e-4f2a-a6d9-5e7c1b2f9d60}");

        public static readonly Guid ProjectMenuCategoryGuid = new Guid("{7c2e4a19-5b3d-4e8f-a160-2d9b8c7e5f31}");
    }
}
