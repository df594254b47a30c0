/*
 * Carries hardware settings as plain properties: redundancy flags, Profibus network count, rack,
 * expansion cable type, and a module list that can only be replaced through SetNewModules.
 */
using System.Collections.Generic;

using Evsatro.DiagramEditor.Wizard;

namespace Evsatro.Devices.Wizard
{
    public class HardwareOptions
    {
        public bool IsClusterRedundancyEnable { get; set; }
        public int ProfibusNetworkCount { get; set; }
        public List<WizardModule> NewModules { get; private set; }
        public ShapeControllers.DevicesBase.RackBase RackDeviceBase { get; set; }
        public string ExpansionCableType { get; set; }
        public bool IsPowerSupplyRedundancyEnabled { get; set; }

        public void SetNewModules(List<WizardModule> modules)
        {
            // A null argument becomes an empty list, so NewModules is non-null after the first
            // call, though it stays null until then.
            NewModules = modules ?? new List<WizardModule>();
        }
    }
}
