/*
 * Keeps a registry of IO module device identifications, storing each identification once in
 * insertion order; AddIoModule checks Contains first, so repeated adds of the same string leave a
 * single entry.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Plugin.Interface.IoMappings;

namespace Evsatro.DiagramEditor.Plugin.IoMappings
{
    [TypeGuid("{14a75d89-d05a-4cfb-991d-f35318c3ae39}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.Interface.IoMappings.IIoModulesList")]
    public class IoModulesList : IIoModulesList
    {
        private readonly List<string> _deviceIdentificaitons = new List<string>();

        public void AddIoModule(string deviceIdentification)
        {
            // The comparison is ordinal string equality via List.Contains, so identifications that
            // differ only in letter case count as distinct.
            if (!Contains(deviceIdentification))
            {
                this._deviceIdentificaitons.Add(deviceIdentification);
            }
        }

        public bool Contains(string deviceIdentification)
        {
            return this._deviceIdentificaitons.Contains(deviceIdentification);
        }
    }
}
