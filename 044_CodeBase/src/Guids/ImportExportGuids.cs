using System;

namespace CodeBase.Guids
{
    /// <summary>
    /// Type identifiers of the import/export classes created through the component manager.
    /// </summary>
    public static class ImportExportGuids
    {
        /// <summary>The store of a module's exported extra parameters (ImportExport.IExportableExtraParameters).</summary>
        public static readonly Guid ExportableExtraParametersGuid = new Guid("{5b7d2e94-0c3a-4f61-8e2b-9d4a1c6f7e03}");
    }
}
