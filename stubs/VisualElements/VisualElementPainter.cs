// Stand-in for the host's element library: its element painter (the repository's painter the editor checks the
// version of), which paints each element as its frame (the element types' own drawing code is not there).
using System;
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisualElements
{
    /// <summary>
    /// Paints elements into the static element buffer as paint commands, as the editor's offline
    /// painting draws them: each element as its frame, since the drawing code of the element types
    /// is in no file. An element's fill and frame colours, where it has them (members m_FillColor
    /// and m_FrameColor), come first as SetFill and SetLine, then its rectangle as DrawRect. The
    /// layout of the commands is the one the command reader (039's CommandReaderUtility) reads.
    /// Written from its callers (032's StaticElementOptimizer, for the static shapes of the code generation).
    /// </summary>
    [TypeGuid("{417E3EB5-BBB3-410a-82BD-3FB019091184}")]
    public class VisualElementPainter : IVisualElementPainter7
    {
        /// <summary>An element's frame needs nothing of the project, the object or its namespace.</summary>
        public void Initialize(int nProjectHandle, Guid objectGuid, string stNamespace)
        {
        }

        public void Initialize(int nProjectHandle, Guid objectGuid, string stNamespace, bool bForCodeGeneration, int nProjectHandleMatchingApplGuid, Guid applicationGuid)
        {
        }

        public void DrawElement(IVisualElem elem, bool bStatic, IStaticElementBuffer buffer, ByteOrder byteOrder, ref bool bRefreshTagsForNonBinds)
        {
            List<byte> bytes = new List<byte>();
            int iCommandCount = 0;
            uint uiColor;
            if (TryGetColor(elem, "m_FillColor", out uiColor))
            {
                AddCommand(bytes, CommandTag.SetFill, byteOrder, uiColor);
                iCommandCount++;
            }
            if (TryGetColor(elem, "m_FrameColor", out uiColor))
            {
                AddCommand(bytes, CommandTag.SetLine, byteOrder, uiColor);
                iCommandCount++;
            }
            Rectangle rect = Rectangle.Empty;
            elem.GetRect(ref rect, true, true);
            AddCommand(bytes, CommandTag.DrawRect, byteOrder, (uint)rect.Left, (uint)rect.Top, (uint)rect.Right, (uint)rect.Bottom);
            iCommandCount++;
            buffer.AddBuffer(bytes.ToArray(), bytes.Count, iCommandCount);
        }

        private static bool TryGetColor(IVisualElem elem, string stMember, out uint uiColor)
        {
            IVisualElemMember member = elem.GetVisualElemMember(stMember);
            uiColor = 0;
            if (member == null || !(member.Value is IConvertible))
                return false;
            uiColor = unchecked((uint)Convert.ToInt64(member.Value));
            return true;
        }

        /// <summary>A command: its size (with this header) and code, then its values, each 4 bytes in the byte order.</summary>
        private static void AddCommand(List<byte> bytes, CommandTag tag, ByteOrder byteOrder, params uint[] values)
        {
            AddUInt(bytes, (uint)(8 + 4 * values.Length), byteOrder);
            AddUInt(bytes, (uint)tag, byteOrder);
            foreach (uint ui in values)
                AddUInt(bytes, ui, byteOrder);
        }

        private static void AddUInt(List<byte> bytes, uint ui, ByteOrder byteOrder)
        {
            byte[] b = { (byte)ui, (byte)(ui >> 8), (byte)(ui >> 16), (byte)(ui >> 24) };
            if (byteOrder == ByteOrder.MotorolaWord)
                Array.Reverse(b);
            bytes.AddRange(b);
        }

        void IVisualElementPainter3.Initialize(int nProjectHandle, Guid objectGuid)
        {
        }

        /// <summary>The element's drawing is static where neither colour it is drawn in is bound to an expression; it is
        /// painted into the buffer where one is given.</summary>
        void IVisualElementPainter3.DrawElement(IVisualElem elem, bool bStatic, IStaticElementBuffer buffer, ByteOrder byteOrder, out bool bIsStaticElement)
        {
            bIsStaticElement = !IsBoundToExpression(elem, "m_FillColor") && !IsBoundToExpression(elem, "m_FrameColor");
            if (buffer != null)
            {
                bool bRefreshTagsForNonBinds = false;
                DrawElement(elem, bStatic, buffer, byteOrder, ref bRefreshTagsForNonBinds);
            }
        }

        private static bool IsBoundToExpression(IVisualElem elem, string stMember)
        {
            IVisualElemMember member = elem.GetVisualElemMember(stMember);
            IConstantWithOptionalExpression value = member == null ? null : member.Value as IConstantWithOptionalExpression;
            return value != null && !string.IsNullOrEmpty(value.Expression);
        }
    }
}
