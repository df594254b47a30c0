/*
 * Power supply entries offered to the wizard, together with a flag telling whether redundancy is
 * supported.
 */
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    public interface INextoPowerSupplyEntries
    {
        IList<IDeviceDescriptionEntry> PowerSupplyEntries { get; }
        bool SupportRedundancy { get; }
    }
}
