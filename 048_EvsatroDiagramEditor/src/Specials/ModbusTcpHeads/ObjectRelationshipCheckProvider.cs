/*
 * Refuses to place objects directly under an application object or explicit connector while the
 * project has a Modbus TCP head target working as fieldbus head, outside wizards and IO mapping
 * updates. In every other case it reports the check as unhandled, leaving the decision to other
 * providers.
 */
using System;

using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Specials.ModbusTcpHeads
{
    [TypeGuid("{64402e03-08cd-4b31-8d56-7ac78745120b}")]
    public class ObjectRelationshipCheckProvider : IObjectRelationshipCheckProvider
    {
        public void CheckParentObjectAcceptance(
            int        projectHandle,
            IObject    obj,
            IObject    parentObject,
            out bool   handled,
            out bool   acceptable)
        {
            // Forwards the object's runtime type with no embedded types and index -1, so both
            // overloads apply the same rule.
            this.CheckParentObjectAcceptance(
                projectHandle, obj.GetType(), null, parentObject, -1,
                out handled, out acceptable);
        }

        public void CheckParentObjectAcceptance(
            int        projectHandle,
            Type       childObjectType,
            Type[]     embeddedChildObjectTypes,
            IObject    parentObject,
            int        index,
            out bool   handled,
            out bool   acceptable)
        {
            // A running wizard or either UpdateIoMappings update in progress lifts the
            // restriction.
            if (Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(projectHandle) &&
                !BehavioralHooks.Singleton.IsWizard &&
                !UpdateIoMappings.Instance.IsUpdating &&
                !Evsatro.DiagramEditor.Specials.IOsConnector.UpdateIoMappings.Instance.IsUpdating)
            {
                if (parentObject is IApplicationObject || parentObject is IExplicitConnector)
                {
                    handled = true;
                    acceptable = false;
                    return;
                }
            }

            handled    = false;
            acceptable = false;
        }

        /// <summary>
        /// Never handles relationship checks: handled is always false and result 0.
        /// </summary>
        public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
        {
            handled = false;
            result  =     0;
        }
    }
}
