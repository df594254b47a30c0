// Stand-in for the host platform: the structure of one project of the in-memory object manager.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Objects
{
    public class ProjectStructure : IProjectStructure
    {
        public event EventHandler<PSChangedEventArgs> Changed;

        internal void OnChanged(IPSChange change)
        {
            Changed?.Invoke(this, new PSChangedEventArgs(new[] { change }));
        }

        internal sealed class Change : IPSChange
        {
            internal Change(PSChangeAction action, IPSNode affectedNode)
            {
                Action = action;
                AffectedNode = affectedNode;
            }

            public PSChangeAction Action { get; }

            public IPSNode AffectedNode { get; }
        }
    }
}
