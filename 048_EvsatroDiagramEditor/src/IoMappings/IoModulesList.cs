/*
 * Keeps a system-wide set of device identification strings, registered as a system interface so
 * DeviceMatch can fetch it. AddIoModule ignores a string already present, so each appears once.
 * Contains compares by exact, case-sensitive string equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.IoMappings
{
    [TypeGuid("{14a75d89-d05a-4cfb-991d-f35318c3ae39}")]
    [SystemInterface("Evsatro.DiagramEditor.Interface.IoMappings.IIoModulesList")]
    public class IoModulesList : IIoModulesList
    {
        private readonly List<String> _deviceIdentificaitons = new List<String>();

        public void AddIoModule(string deviceIdentification)
        {
            if (!Contains(deviceIdentification))
            {
                _deviceIdentificaitons.Add(deviceIdentification);
            }
        }

        public bool Contains(string deviceIdentification)
        {
            return _deviceIdentificaitons.Contains(deviceIdentification);
        }
    }
}
