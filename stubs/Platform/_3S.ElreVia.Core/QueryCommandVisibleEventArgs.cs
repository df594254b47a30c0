// Stand-in for the host platform: the command manager asks its listeners whether a command is to be
// hidden.
using System;

namespace _3S.ElreVia.Core
{
    public class QueryCommandVisibleEventArgs : EventArgs
    {
        public QueryCommandVisibleEventArgs(Guid commandGuid)
        {
            CommandGuid = commandGuid;
        }

        public Guid CommandGuid { get; }

        public bool WillBeHidden { get; private set; }

        public void SetWillBeHidden()
        {
            WillBeHidden = true;
        }
    }
}
