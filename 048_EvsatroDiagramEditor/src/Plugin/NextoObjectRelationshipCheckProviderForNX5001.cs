/*
 * Takes charge of child acceptance when the parent device matches the NX5001 identification. The
 * decision then goes to ProfibusHelper. For all other parents, handled stays false and acceptable
 * stays false.
 */
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Devices.ShapeControllers.Modules;

using Evsatro.Devices;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Plugin.Interface.Objects;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{b4630c47-fd31-4e55-b786-62286871671e}")]
    public class NextoObjectRelationshipCheckProviderForNX5001 : INextoObjectRelationshipCheckProvider
    {
        public void CheckParentObjectAcceptance(int projectHandle, System.Type childObjectType, System.Type[] embeddedChildObjectTypes,
            IObject parentObject, int index, out bool handled, out bool acceptable)
        {
            handled = false;
            acceptable = false;
            // A parent that is not a device object becomes null before the identification match.
            IDeviceObject device = parentObject as IDeviceObject;
            if (DeviceHelper.IsMatch(device, NX5001.DeviceIdentificationId))
            {
                handled = true;
                // The child type and index play no part here. Only whether the Profibus device
                // accepts children decides the result.
                acceptable = ProfibusHelper.IsProfibusAcceptingChildrenObject(device);
            }
        }
    }
}
