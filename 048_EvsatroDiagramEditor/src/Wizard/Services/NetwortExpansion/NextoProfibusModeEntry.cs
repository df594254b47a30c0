/*
 * Pairs a Profibus mode with its display text and orders entries by the enum's own order.
 */
using System.Collections.Generic;
using Evsatro.DiagramEditor.Wizard.Services.Common;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    public class NextoProfibusModeEntry : BaseEntry<NextoProfibusMode>, INextoProfibusModeEntry
    {
        /// <summary>
        /// One comparer instance is shared by every entry, because it holds no state.
        /// </summary>
        private static readonly NextoProfibusModeComparer ModeComparer = new NextoProfibusModeComparer();

        public NextoProfibusModeEntry(NextoProfibusMode key, string value)
            : base(key, value, ModeComparer)
        {
        }

        private class NextoProfibusModeComparer : IComparer<NextoProfibusMode>
        {
            /// <summary>
            /// Defers to the enum's CompareTo, which orders modes by their underlying numeric
            /// values.
            /// </summary>
            public int Compare(NextoProfibusMode x, NextoProfibusMode y)
            {
                return x.CompareTo(y);
            }
        }
    }
} 
