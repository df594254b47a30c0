// Stand-in for the host platform: a stream of project objects (entries) that a structured view
// copies out or pastes in, read from and written to an archive of the given reader/writer kind.
using System;
using System.IO;

namespace _3S.ElreVia.Core.Objects
{
    public interface ISVObjectStreamEntry
    {
        IObject Object { get; }

        string Name { get; }

        /// <summary>The guid the pasted object got (Guid.Empty before it is pasted).</summary>
        Guid NewObjectGuid { get; }
    }

    public interface ISVObjectStream
    {
        int EntryCount { get; }

        ISVObjectStreamEntry GetEntry(int nIndex);

        void AddEntry(ISVObjectStreamEntry entry);

        void Read(Stream stream, Guid readerGuid);

        void Write(Stream stream, Guid writerGuid, object options);
    }
}
