/*
 * Lets an NX5001 device parent decide whether a child may be added, leaving all other parents
 * undecided.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{b4630c47-fd31-4e55-b786-62286871671e}")]
    public class NextoObjectRelationshipCheckProviderForNX5001 : Objects.INextoObjectRelationshipCheckProvider
    {
        public void CheckParentObjectAcceptance(
            int projectHandle,
            Type childObjectType,
            Type[] embeddedChildObjectTypes,
            IObject parentObject,
            int index,
            out bool handled,
            out bool acceptable)
        {
            handled = false;
            acceptable = false;

            // Null when the parent is not a device object; the match test below receives that
            // value unchanged.
            var parentDevice = parentObject as IDeviceObject;
            
            if (parentDevice.IsMatch(NX5001.DeviceIdentificationId))
            {
                handled = true;
                // Handled is set for every NX5001 parent, so the Profibus helper's answer, true or
                // false, is final and later providers are not asked.
                acceptable = ProfibusHelper.IsProfibusAcceptingChildrenObject(parentDevice);
                return;
            }
        }
    }
}
