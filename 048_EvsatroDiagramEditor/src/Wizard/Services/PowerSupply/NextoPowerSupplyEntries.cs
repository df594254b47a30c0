/*
 * Result object holding the power-supply entries offered for a target and whether that target
 * supports redundancy; a null entry sequence is rejected.
 */
using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using NetExtensions;

namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    internal class NextoPowerSupplyEntries : INextoPowerSupplyEntries
    {
        public NextoPowerSupplyEntries(
            IEnumerable<IDeviceDescriptionEntry> powerSupplyEntries,
            bool supportRedundancy)
        {
            Guard.IsNotNull(powerSupplyEntries, nameof(powerSupplyEntries));

            // Stored as a read-only collection, so consumers cannot add or remove entries through
            // this property.
            PowerSupplyEntries = powerSupplyEntries.ToReadOnlyCollection();
            SupportRedundancy = supportRedundancy;
        }

        public IList<IDeviceDescriptionEntry> PowerSupplyEntries { get; }

        public bool SupportRedundancy { get; }
    }
} 
