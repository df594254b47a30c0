/*
 * Profibus form of the shared expansion description. The parameterless constructor builds the
 * "nothing allowed" value, with bounds 0 to 0 and no modes, which the factory returns whenever
 * Profibus is not possible.
 */
using System.Collections.Generic;
using System.Linq;
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Common;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Profibus
{
    internal class NextoProfibusExpansion : BaseNextoNetworkExpansion<NextoProfibusMode>,  INextoProfibusExpansion
    {
        public NextoProfibusExpansion() 
            : this(0, 0, Enumerable.Empty<INextoProfibusModeEntry>())
        {
        }

        public NextoProfibusExpansion(int minimum, int maximum, IEnumerable<INextoProfibusModeEntry> modes)
            : base(minimum, maximum, modes)
        {
        }
    }
} 
