// Stand-in for the host platform: the binary archive reader and writer handed out new each time: an object's
// serializable state written to a stream and read back (the framework's binary serialization).
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core.Objects
{
    [TypeGuid("{786C81E3-E4AF-43b8-A8E3-C458229C1E85}")]
    public class BinaryArchiveReader : IArchiveReader
    {
        private Stream _stream;

        public void Initialize(Stream stream)
        {
            _stream = stream;
        }

        public object Load() => new BinaryFormatter().Deserialize(_stream);
    }

    [TypeGuid("{0AC4FA61-B0F0-45ad-AC61-149FAA314427}")]
    public class BinaryArchiveWriter : IArchiveWriter
    {
        private Stream _stream;

        public void Initialize(Stream stream, Encoding encoding)
        {
            _stream = stream;
        }

        public void Save(object obj)
        {
            new BinaryFormatter().Serialize(_stream, obj);
        }
    }
}
