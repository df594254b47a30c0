/*
 * Ethernet form of the shared expansion description. The parameterless constructor builds the
 * "nothing allowed" value, with bounds 0 to 0 and no modes, which the factory returns whenever
 * expansion is not possible.
 */
using System.Collections.Generic;
using System.Linq;
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Common;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Ethernet
{
    internal class NextoEthernetExpansion : BaseNextoNetworkExpansion<NextoEthernetMode>,  INextoEthernetExpansion
    {
        public NextoEthernetExpansion() 
            : this(0, 0, Enumerable.Empty<INextoEthernetModeEntry>())
        {
        }

        public NextoEthernetExpansion(int minimum, int maximum, IEnumerable<INextoEthernetModeEntry> modes)
            : base(minimum, maximum, modes)
        {
        }
    }
} 
