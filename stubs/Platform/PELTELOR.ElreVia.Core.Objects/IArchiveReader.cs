// Stand-in for the host platform: the binary archive reader and writer the object manager stores objects with.
using System.IO;
using System.Text;

namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IArchiveReader
    {
        /// <summary>Reads from the stream, from its current position on.</summary>
        void Initialize(Stream stream);

        /// <summary>The object the archive holds.</summary>
        object Load();
    }

    public interface IArchiveWriter
    {
        /// <summary>Writes to the stream, strings in the encoding.</summary>
        void Initialize(Stream stream, Encoding encoding);

        void Save(object obj);
    }
}
