// Stand-in for the host platform: the structure of a project (its objects as a tree of nodes) and the changes
// to it the object manager announces: an object added, removed or set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.Core.Objects
{
    public enum PSChangeAction
    {
        Add,
        Remove,
        Set,
        Paste,
        Move
    }

    public interface IPSNode
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        Type ObjectType { get; }

        bool IsFolder { get; }

        /// <summary>The child nodes, in order.</summary>
        IPSNode[] GetNodes();
    }

    public interface IPSChange
    {
        PSChangeAction Action { get; }

        IPSNode AffectedNode { get; }
    }

    public class PSChangedEventArgs : EventArgs
    {
        public PSChangedEventArgs(IPSChange[] changes)
        {
            Changes = changes;
        }

        public IPSChange[] Changes { get; }
    }

    /// <summary>The changes with the project they were made in.</summary>
    public class PSChangedEventArgs2 : PSChangedEventArgs
    {
        public PSChangedEventArgs2(int nProjectHandle, IPSChange[] changes)
            : base(changes)
        {
            ProjectHandle = nProjectHandle;
        }

        public int ProjectHandle { get; }
    }

    public delegate void PSChangedEventHandler(object sender, PSChangedEventArgs e);

    public interface IProjectStructure
    {
        int ProjectHandle { get; }

        event PSChangedEventHandler Changed;

        /// <summary>The node of the object: anywhere in the project where bRecursive is set, else among the top
        /// objects; null where it is not there.</summary>
        IPSNode FindNode(Guid objectGuid, bool bRecursive);
    }

    /// <summary>The structure of one project over the object manager's store; the manager tells it each change.</summary>
    public class ProjectStructure : IProjectStructure
    {
        public ProjectStructure(int nProjectHandle)
        {
            ProjectHandle = nProjectHandle;
        }

        public int ProjectHandle { get; }

        public event PSChangedEventHandler Changed;

        public IPSNode FindNode(Guid objectGuid, bool bRecursive)
        {
            if (ObjectManager.FindObject(ProjectHandle, objectGuid) == null)
                return null;
            if (!bRecursive && !ObjectManager.SubObjectGuidsOf(ProjectHandle, Guid.Empty).Contains(objectGuid))
                return null;
            return new PSNode(ProjectHandle, objectGuid);
        }

        internal void RaiseChanged(PSChangeAction action, Guid objectGuid)
        {
            Changed?.Invoke(this, new PSChangedEventArgs2(ProjectHandle, new IPSChange[] { new PSChange(action, new PSNode(ProjectHandle, objectGuid)) }));
        }

        private class PSChange : IPSChange
        {
            public PSChange(PSChangeAction action, IPSNode node)
            {
                Action = action;
                AffectedNode = node;
            }

            public PSChangeAction Action { get; }

            public IPSNode AffectedNode { get; }
        }

        private class PSNode : IPSNode
        {
            private readonly Type _objectType;

            public PSNode(int nProjectHandle, Guid objectGuid)
            {
                ProjectHandle = nProjectHandle;
                ObjectGuid = objectGuid;
                // Taken at once: a removed object's node still tells what it was.
                _objectType = ObjectManager.FindObject(nProjectHandle, objectGuid)?.GetType();
            }

            public int ProjectHandle { get; }

            public Guid ObjectGuid { get; }

            public Type ObjectType => _objectType;

            public bool IsFolder => _objectType != null && typeof(IFolderObject).IsAssignableFrom(_objectType);

            public IPSNode[] GetNodes() => ObjectManager.SubObjectGuidsOf(ProjectHandle, ObjectGuid).Select(g => (IPSNode)new PSNode(ProjectHandle, g)).ToArray();
        }
    }
}
