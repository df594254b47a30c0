// Stand-in for the host platform: the compression library's CRC-32 (the common polynomial 0xEDB88320),
// updated with bytes, its value the checksum of all bytes so far.
namespace PELTELOR.ElreVia.Compression.Checksums
{
    public class Crc32
    {
        private uint _crc = 0xFFFFFFFF;

        public long Value
        {
            get { return _crc ^ 0xFFFFFFFF; }
        }

        public void Update(byte[] buffer)
        {
            foreach (byte b in buffer)
            {
                _crc ^= b;
                for (int i = 0; i < 8; i++)
                    _crc = (_crc & 1) != 0 ? (_crc >> 1) ^ 0xEDB88320 : _crc >> 1;
            }
        }
    }
}
