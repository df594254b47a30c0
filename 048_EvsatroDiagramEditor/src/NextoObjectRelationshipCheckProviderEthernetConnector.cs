/*
 * Lets an Ethernet connector parent decide outright whether a child may be added, using the
 * Ethernet helper's verdict; for any other parent both flags stay false so other providers decide.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices.Configurations.Helpers;


namespace Evsatro.DiagramEditor
{
    [TypeGuid("{7c6135e7-dff4-4205-9468-d20d9be2905a}")]
    public class NextoObjectRelationshipCheckProviderEthernetConnector : Objects.INextoObjectRelationshipCheckProvider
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

            // The as-cast yields null when the parent is not an explicit connector, and that null
            // is passed on to the helper as is.
            var exConnector = parentObject as IExplicitConnector;
            
            if (EthernetHelper.IsEthernetConnector(exConnector))
            {
                handled = true;
                // Unlike the veto-only checks, this answer can also be true, since acceptance
                // rests entirely on whether the connector takes children.
                acceptable = EthernetHelper.IsNetAcceptingChildrenObject(exConnector);
                return;
            }
        }

    }
}
