// Stand-in for the host platform: a service request to a device, written as a tree of tags (complex tags hold tags, data tags hold bytes).
namespace _3S.ElreVia.Core.Online
{
    public enum ContentAlignment
    {
        Align00,
        Align40,
        Align80
    }

    public interface IComplexNodeWriter
    {
        IComplexNodeWriter AddComplexTag(uint nTagId);

        IDataNodeWriter AddDataTag(uint nTagId, ContentAlignment alignment);
    }

    public interface IDataNodeWriter
    {
        void Write(byte value);

        void Write(ushort value);

        void Write(uint value);

        void Write(byte[] value);

        /// <summary>Pads the data with the byte to a multiple of four bytes.</summary>
        void AlignWithFillByte(byte fill);
    }

    public interface ITaggedServiceWriter
    {
        ushort ServiceGroup { get; }

        ushort ServiceId { get; }
    }
}
