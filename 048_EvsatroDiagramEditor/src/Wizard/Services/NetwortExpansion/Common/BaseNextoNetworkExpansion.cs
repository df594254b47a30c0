/*
 * Holds how many expansions of one network kind may be configured and which modes they can use.
 * The constructor rejects a negative minimum, a maximum below the minimum and a null mode
 * sequence, then keeps the modes as a read-only collection.
 */
using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using NetExtensions;
using Evsatro.DiagramEditor.Wizard.Services.Common;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Common
{
    internal class BaseNextoNetworkExpansion<TMode> : IBaseNextoNetworkExpansion<TMode>
    {
        public BaseNextoNetworkExpansion(int minimum, int maximum, IEnumerable<IBaseEntry<TMode>> modes)
        {
            Guard.IsGreaterThanOrEqualTo(minimum, 0, nameof(minimum));
            // Equal bounds pass this check, so 0 and 0 describes an expansion that allows none.
            Guard.IsGreaterThanOrEqualTo(maximum, minimum, nameof(maximum));
            Guard.IsNotNull(modes, nameof(modes));

            Minimum = minimum;
            Maximum = maximum;
            Modes = modes.ToReadOnlyCollection();
        }

        public int Minimum { get; }

        public int Maximum { get; }

        public IList<IBaseEntry<TMode>> Modes { get; }
    }
} 
