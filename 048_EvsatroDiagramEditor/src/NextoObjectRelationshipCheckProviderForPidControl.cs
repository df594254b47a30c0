/*
 * Vetoes placing a PID object under a parent whose target device fails the first target check or
 * passes the second. In every other case it returns handled false and leaves the decision to other
 * providers. The object-based overload forwards to the type-based one with no embedded types and
 * index -1, and relationship checks are never handled here.
 */
namespace Evsatro.DiagramEditor
{
    using CodeObject;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using System;

    [TypeGuid("{A0443AAF-76B0-4339-88FD-883C661517A9}")]
    public class NextoObjectRelationshipCheckProviderForPidControl : IObjectRelationshipCheckProvider
    {
        private static readonly Guid PidObjectGuid = Guid.Parse("{afce5171-c5f3-4a96-b658-02adc694cc61}");

        public void CheckParentObjectAcceptance(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable)
        {
            handled = false;
            acceptable = false;
            var stub = Stubber.ToStub(parentObject);
            // A parent with no stub gives no decision, so handled stays false.
            if (stub == null)
            {
                return;
            }
            var targetStub = AP.NextoSystem.GetTargetDeviceFrom(stub);
            var isNextoXc = AP.NextoSystem.Looks.Target.IsDevice(targetStub);
            var isNextoNx = AP.NextoNL.Looks.Target.IsDevice(targetStub);
            // A child type without a TypeGuid attribute yields null, which never equals the PID
            // GUID, so that child passes through.
            var childObjectGuid = TypeGuidAttribute.FromType(childObjectType)?.Guid;

            if (childObjectGuid == PidObjectGuid && (!isNextoXc || isNextoNx))
            {
                handled = true;
                acceptable = false;
                return;
            }
        }

        public void CheckParentObjectAcceptance(int projectHandle, IObject obj, IObject parentObject, out bool handled, out bool acceptable)
        {
            CheckParentObjectAcceptance(projectHandle, obj.GetType(), null, parentObject, -1, out handled, out acceptable);
        }

        public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
        {
            handled = false;
            result = 0;
        }
    }
}
