using _3S.ElreVia.Core.Objects;

namespace Protocols.PreventModification
{
    /// <summary>
    /// Changes the product makes to guarded objects, with the object's guard suspended meanwhile.
    /// </summary>
    public static class PreventObjectModificationExtensions
    {
        /// <summary>Removes the object from its project, its guard suspended while it is removed.</summary>
        public static void RemoveObject(this IPreventObjectModification preventModification, IMetaObjectStub stub)
        {
            preventModification.Suspend(stub.ObjectGuid);
            try
            {
                AP.Deps.ObjectMgr.RemoveObject(stub.ProjectHandle, stub.ObjectGuid);
            }
            finally
            {
                preventModification.Resume(stub.ObjectGuid);
            }
        }

        /// <summary>Runs the action on the object, its guard suspended while the action runs.</summary>
        public static void RunWithPreventModificationSuppressed(this IPreventObjectModification preventModification, System.Action<IMetaObjectStub> action, IMetaObjectStub stub)
        {
            preventModification.Suspend(stub.ObjectGuid);
            try
            {
                action(stub);
            }
            finally
            {
                preventModification.Resume(stub.ObjectGuid);
            }
        }
    }
}
