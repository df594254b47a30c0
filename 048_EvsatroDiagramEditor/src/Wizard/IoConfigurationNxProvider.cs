/*
 * Asks the shared I/O configuration factory for a target built from the Nexto family id and two
 * family names, on request from the wizard.
 */
using CodeObject;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.DiagramEditor.Wizard
{
	[TypeGuid("{769ab132-d81e-4c86-b327-9e63679f4f14}")]
    public class IoConfigurationNxProvider : IIoConfigurationTargetProvider
    {
        public IIoConfigurationTarget GetIoConfigurationTarget()
        {
			// A new target is created on every call; nothing is cached here.
			return Deps.IoConfigurationVickieFactory.CreateIoConfigurationTarget(DeviceCategories.NextoFamilyId, ["NX-Family", "NJ-Family"]);
        }
    }
}
