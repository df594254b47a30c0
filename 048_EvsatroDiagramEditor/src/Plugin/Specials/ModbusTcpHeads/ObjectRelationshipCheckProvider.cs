/*
 * Refuses to let objects be placed under an application or an explicit connector when the
 * project's CPU is a ModbusTCP head, unless the wizard is running or either I/O-mapping update is
 * in progress. The object-based overload feeds into the type-based one, and relationship checks
 * are never handled here.
 */
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Plugin.Specials.IOsConnector;

namespace Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads
{
    [TypeGuid("{64402e03-08cd-4b31-8d56-7ac78745120b}")]
    public class ObjectRelationshipCheckProvider : IObjectRelationshipCheckProvider
    {
        public void CheckParentObjectAcceptance(int projectHandle, IObject obj, IObject parentObject, out bool handled, out bool acceptable)
        {
            // Only the child's runtime type is passed on, with no embedded types and an index of
            // -1, which the type-based overload never reads.
            CheckParentObjectAcceptance(projectHandle, obj.GetType(), null, parentObject, -1, out handled, out acceptable);
        }

        public void CheckParentObjectAcceptance(int projectHandle, System.Type childObjectType, System.Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable)
        {
            if (Helper.HasModbusTcpHeadCpu(projectHandle) && !BehavioralHooks.Singleton.IsWizard
                && !UpdateIoMappings.Instance.IsUpdating && !IOsConnector.UpdateIoMappings.Instance.IsUpdating)
            {
                if (parentObject is IApplicationObject || parentObject is IExplicitConnector)
                {
                    handled = true;
                    acceptable = false;
                    return;
                }
            }

            // With handled false the decision is left to the caller; acceptable is assigned only
            // because every out parameter must be set.
            handled = false;
            acceptable = false;
        }

        public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
        {
            handled = false;
            result = 0;
        }
    }
}
