using System;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Receives what the export finds wrong in an object it writes.
    /// </summary>
    public interface IPLCopenXMLExportReporter
    {
        void ReportError(int nProjectHandle, Guid objectGuid, string stMessage);
    }
}
