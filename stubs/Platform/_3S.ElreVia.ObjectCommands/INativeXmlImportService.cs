// Stand-in for the host platform: imports objects from the native XML export files into a project
// (below a node of the project structure or of a structured view), with what the import ended in.
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.ObjectCommands
{
    public enum NativeXmlImportResult
    {
        Success,
        SkippedObjects,
        Aborted,
        Interrupted,
    }

    /// <summary>Picks the entries of the read files that are imported.</summary>
    public delegate ISVObjectStreamEntry[] EntryFilter(ISVObjectStreamEntry[] entries);

    public interface INativeImportProgressReporter
    {
        void HandleConflict(object sender, StructuredViewPasteConflictEventArgs e);

        void HandleProgress(object sender, StructuredViewPasteNodeEventArgs e);

        void HandleSkip(object sender, StructuredViewPasteSkipEventArgs e);
    }

    public interface INativeXmlImportService
    {
        NativeXmlImportResult Import(int nProjectHandle, IEnumerable<string> fileNames, EntryFilter filterEntries, INativeImportProgressReporter reporter);

        NativeXmlImportResult Import(IPSNode rootNode, IEnumerable<string> fileNames, EntryFilter filterEntries, INativeImportProgressReporter reporter);

        NativeXmlImportResult Import(ISVNode rootNode, IEnumerable<string> fileNames, EntryFilter filterEntries, INativeImportProgressReporter reporter);
    }
}
