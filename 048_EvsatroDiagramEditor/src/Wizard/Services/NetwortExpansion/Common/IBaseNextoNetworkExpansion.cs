/*
 * Network expansion settings: a minimum and a maximum, plus the selectable modes as entries keyed
 * by the mode type.
 */
using Evsatro.DiagramEditor.Wizard.Services.Common;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion.Common
{
    public interface IBaseNextoNetworkExpansion<TMode>
    {
        int Minimum { get; }
        int Maximum { get; }
        IList<IBaseEntry<TMode>> Modes { get; }
    }
}
