// Stand-in for the host platform: converts a foreign description file into device descriptions.
using System.IO;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceDescriptionConverter
    {
        /// <summary>Reads the file; afterwards DeviceDescriptionCount descriptions can be written.</summary>
        bool Import(Stream stream, string stStreamName);

        int DeviceDescriptionCount { get; }

        /// <summary>Writes the description at the index into the stream.</summary>
        string GetDeviceDescription(int nIndex, Stream stream);
    }
}
