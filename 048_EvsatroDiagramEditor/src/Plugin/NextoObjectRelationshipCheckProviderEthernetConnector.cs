/*
 * Takes charge of child acceptance when the parent is an Ethernet connector. EthernetHelper then
 * decides whether that network accepts children. For any other parent it leaves handled false.
 */
using System;
using Evsatro.DiagramEditor.Plugin.Interface.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{7c6135e7-dff4-4205-9468-d20d9be2905a}")]
    public class NextoObjectRelationshipCheckProviderEthernetConnector : INextoObjectRelationshipCheckProvider
    {
        public void CheckParentObjectAcceptance(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable)
        {
            handled = false;
            acceptable = false;
            // A parent that is not an IExplicitConnector leaves connector null before the Ethernet
            // check.
            var connector = parentObject as IExplicitConnector;
            if (EthernetHelper.IsEthernetConnector(connector))
            {
                handled = true;
                // Once handled is true, acceptance depends only on EthernetHelper's answer for
                // this connector, whatever the child type is.
                acceptable = EthernetHelper.IsNetAcceptingChildrenObject(connector);
            }
        }
    }
}
