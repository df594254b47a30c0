// Stand-in for the host platform: where a parameter's element starts (048's I/O mapping update reads
// the bit of each sub-element of a channel).
namespace _3S.ElreVia.DeviceObject
{
    public partial class Parameter : IParameter12, IDataElement7
    {
        /// <summary>The element's first bit within its parameter (set when the parameter adds it).</summary>
        public long BitOffset { get; set; }

        public long GetBitOffset() => BitOffset;
    }
}
