/*
 * Pairs an Ethernet mode with its display text and orders entries by the enum's own order.
 */
using System.Collections.Generic;
using Evsatro.DiagramEditor.Wizard.Services.Common;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion
{
    public class NextoEthernetModeEntry : BaseEntry<NextoEthernetMode>, INextoEthernetModeEntry
    {
        /// <summary>
        /// One comparer instance is shared by every entry, because it holds no state.
        /// </summary>
        private static readonly NextoEthernetModeComparer ModeComparer = new NextoEthernetModeComparer();

        public NextoEthernetModeEntry(NextoEthernetMode key, string value)
            : base(key, value, ModeComparer)
        {
        }

        private class NextoEthernetModeComparer : IComparer<NextoEthernetMode>
        {
            /// <summary>
            /// Defers to the enum's CompareTo, which orders modes by their underlying numeric
            /// values.
            /// </summary>
            public int Compare(NextoEthernetMode x, NextoEthernetMode y)
            {
                return x.CompareTo(y);
            }
        }
    }
} 
