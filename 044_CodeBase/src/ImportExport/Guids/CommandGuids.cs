using System;

namespace ImportExport.Guids
{
    /// <summary>
    /// Identifiers of the device import and export commands of a device's context menu.
    /// </summary>
    public static class CommandGuids
    {
        public static readonly Guid ImportContextMenuCommandGuid = new Guid("{9e4086b0-f3f1-4037-85e5-9c21c1a42977}");

        public static readonly Guid ExportContextMenuCommandGuid = new Guid("{463a62f5-9055-4d36-99c7-66d339abf7e0}");
    }
}
