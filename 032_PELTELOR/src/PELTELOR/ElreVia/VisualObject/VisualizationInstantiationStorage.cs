using System;
using PELTELOR.ElreVia.Compression.Checksums;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The visualisation manager's stored instantiation settings of its clients, with the range of source positions
    /// its entries take; the generated code carries the checksum of what it holds, so a change of it changes the
    /// application. Written from its callers.
    /// </summary>
    [StorageVersion("3.4.0.0")]
    public class VisualizationInstantiationStorage : GenericObject2, IVisualizationClientInstantiationStorage
    {
        [DefaultSerialization("BeginPosition"), StorageVersion("3.4.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private long _lBeginPosition;

        [DefaultSerialization("EndPosition"), StorageVersion("3.4.0.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private long _lEndPosition;

        public VisualizationInstantiationStorage()
        {
        }

        internal VisualizationInstantiationStorage(long lBeginPosition, long lEndPosition, VisualManagerObject parent)
        {
            _lBeginPosition = lBeginPosition;
            _lEndPosition = lEndPosition;
            ParentObject = parent;
        }

        /// <summary>The visualisation manager the storage belongs to (set again after a copy or load).</summary>
        internal VisualManagerObject ParentObject { get; set; }

        /// <summary>The CRC-32 of the stored content.</summary>
        internal long CalculateChecksum()
        {
            Crc32 crc = new Crc32();
            crc.Update(BitConverter.GetBytes(_lBeginPosition));
            crc.Update(BitConverter.GetBytes(_lEndPosition));
            return crc.Value;
        }
    }
}
