using System;
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>
    /// Reads the paint commands of a command buffer back. Each command stands in the buffer as its
    /// size in bytes (this header included) and its CommandTag code, both 4-byte unsigned values,
    /// then its data; values are in the buffer's byte order (Motorola: big endian, else little).
    /// A DrawRect command's data are its left, top, right and bottom (4-byte signed values); it is
    /// the only one read as painting an area. Written from its callers (the static shapes of the
    /// visualisation's code generation, which read what the element painter wrote).
    /// </summary>
    [TypeGuid("{1FE8715E-840B-44A3-A057-EA1CF1969F79}")]
    public class CommandReaderUtility : ICommandReaderUtility
    {
        private ICommandBuffer _buffer;

        public void Initialize(ICommandBuffer buffer)
        {
            _buffer = buffer;
        }

        public IOnlinePaintCommand[] ReadOnlineCommands()
        {
            List<IOnlinePaintCommand> commands = new List<IOnlinePaintCommand>();
            if (_buffer == null || _buffer.Bytes == null)
                return commands.ToArray();
            byte[] bytes = _buffer.Bytes;
            bool bBigEndian = _buffer.ByteOrder == ByteOrder.MotorolaWord;
            int iPos = 0;
            for (int i = 0; i < _buffer.CommandCount && iPos + 8 <= bytes.Length; i++)
            {
                int iSize = (int)ReadUInt(bytes, iPos, bBigEndian);
                uint uiTag = ReadUInt(bytes, iPos + 4, bBigEndian);
                Rectangle rect = Rectangle.Empty;
                if (uiTag == (uint)CommandTag.DrawRect && iSize >= 24)
                {
                    int iLeft = (int)ReadUInt(bytes, iPos + 8, bBigEndian);
                    int iTop = (int)ReadUInt(bytes, iPos + 12, bBigEndian);
                    rect = Rectangle.FromLTRB(iLeft, iTop, (int)ReadUInt(bytes, iPos + 16, bBigEndian), (int)ReadUInt(bytes, iPos + 20, bBigEndian));
                }
                commands.Add(new OnlinePaintCommand(uiTag, rect));
                iPos += Math.Max(iSize, 8);
            }
            return commands.ToArray();
        }

        private static uint ReadUInt(byte[] bytes, int iPos, bool bBigEndian)
        {
            if (bBigEndian)
                return (uint)(bytes[iPos] << 24 | bytes[iPos + 1] << 16 | bytes[iPos + 2] << 8 | bytes[iPos + 3]);
            return (uint)(bytes[iPos] | bytes[iPos + 1] << 8 | bytes[iPos + 2] << 16 | bytes[iPos + 3] << 24);
        }

        private class OnlinePaintCommand : IOnlinePaintCommand
        {
            internal OnlinePaintCommand(uint uiCommandTag, Rectangle boundingRectangle)
            {
                CommandTag = uiCommandTag;
                BoundingRectangle = boundingRectangle;
            }

            public uint CommandTag { get; private set; }

            public Rectangle BoundingRectangle { get; private set; }
        }
    }
}
