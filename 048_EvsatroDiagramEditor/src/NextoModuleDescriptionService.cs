/*
 * Reads and writes a device's description text. Both directions first locate the device's
 * description parameter through NextoModuleHelper and then pass that parameter to the helper's
 * getter or setter.
 */
using Evsatro.DiagramEditor.Components.Properties.NextoModule;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{494D7C77-2561-4D7C-A80B-CABBC468CC67}")]
    class NextoModuleDescriptionService : INextoModuleDescriptionService
    {

        public string GetDescription(IDeviceObject device)
        {
            return NextoModuleHelper.GetDescription(NextoModuleHelper.GetDescriptionParameter(device));
        }

        public void SetDescription(IDeviceObject device, string description)
        {
            NextoModuleHelper.SetDescription(NextoModuleHelper.GetDescriptionParameter(device), description);
        }

    }
}
