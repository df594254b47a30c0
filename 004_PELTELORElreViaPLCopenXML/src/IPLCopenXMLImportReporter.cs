using System;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Receives what the import does: errors, warnings, added/replaced/skipped objects, and answers name conflicts.
    /// </summary>
    public interface IPLCopenXMLImportReporter
    {
        void ReportError(string stMessage);

        void ReportWarning(string stMessage);

        void ReportAdded(int nProjectHandle, Guid objectGuid);

        void ReportReplaced(int nProjectHandle, Guid objectGuid);

        void ReportSkipped(string stName);

        ConflictResolve ResolveConflict(int nProjectHandle, Guid conflictingObjectGuid);
    }
}
