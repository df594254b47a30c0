using System;

namespace ImportExport.Guids
{
    /// <summary>
    /// Identifiers of the device import and export commands: those of a device's context menu and
    /// 020's main-menu commands.
    /// </summary>
    public static class CommandGuids
    {
        /// <summary>020's ImportMainMenuCommand.</summary>
        public static readonly Guid ImportMainMenuCommandGuid = new Guid("{89ff3723-f506-45f3-832b-ec13d57e20c3}");

        /// <summary>020's ExportMainMenuCommand.</summary>
        public static readonly Guid ExportMainMenuCommandGuid = new Guid("{9ecea188-cfc9-4df2-848c-5650593715a9}");

        public static readonly Guid ImportContextMenuCommandGuid = new Guid("{9e4086b0-f3f1-4037-85e5-9c21c1a42977}");

        public static readonly Guid ExportContextMenuCommandGuid = new Guid("{463a62f5-9055-4d36-99c7-66d339abf7e0}");
    }
}
