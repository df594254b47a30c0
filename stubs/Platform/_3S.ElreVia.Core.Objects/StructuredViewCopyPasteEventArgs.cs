// Stand-in for the host platform: the events a structured view raises while it copies nodes to a
// stream (one per node) and while it pastes a stream (one per node, the name conflicts to resolve,
// the objects it had to skip).
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class StructuredViewCopyNodeEventArgs : EventArgs
    {
        public StructuredViewCopyNodeEventArgs(ISVNode node)
        {
            SVNode = node;
        }

        public ISVNode SVNode { get; }
    }

    public delegate void StructuredViewCopyNodeEventHandler(object sender, StructuredViewCopyNodeEventArgs e);

    public class StructuredViewPasteNodeEventArgs : EventArgs
    {
        public StructuredViewPasteNodeEventArgs(ISVNode node)
        {
            SVNode = node;
        }

        public ISVNode SVNode { get; }
    }

    public delegate void StructuredViewPasteNodeEventHandler(object sender, StructuredViewPasteNodeEventArgs e);

    public class StructuredViewPasteConflictEventArgs : EventArgs
    {
        private readonly bool[] _overwrite;

        public StructuredViewPasteConflictEventArgs(ISVObjectStreamEntry[] conflicts)
        {
            Conflicts = conflicts;
            _overwrite = new bool[conflicts.Length];
        }

        public ISVObjectStreamEntry[] Conflicts { get; }

        public bool Cancel { get; set; }

        public void SetOverwriteFlag(int nIndex, bool bOverwrite) => _overwrite[nIndex] = bOverwrite;

        public bool GetOverwriteFlag(int nIndex) => _overwrite[nIndex];
    }

    public delegate void StructuredViewPasteConflictEventHandler(object sender, StructuredViewPasteConflictEventArgs e);

    public class StructuredViewPasteSkipEventArgs : EventArgs
    {
        public StructuredViewPasteSkipEventArgs(string[] objectNames)
        {
            ObjectNames = objectNames;
        }

        public string[] ObjectNames { get; }
    }

    public delegate void StructuredViewPasteSkipEventHandler(object sender, StructuredViewPasteSkipEventArgs e);
}
