// Stand-in for the host platform: the command manager asks its listeners whether a command is to be
// disabled or hidden for the object it would act on.
using System;

namespace _3S.ElreVia.Core
{
    public class QueryCommandEnabledEventArgs : EventArgs
    {
        public QueryCommandEnabledEventArgs(Guid commandGuid, Guid guidObject)
        {
            CommandGuid = commandGuid;
            GuidObject = guidObject;
        }

        public Guid CommandGuid { get; }

        public Guid GuidObject { get; }

        public bool WillBeDisabled { get; private set; }

        public bool WillBeHidden { get; private set; }

        public void SetWillBeDisabled()
        {
            WillBeDisabled = true;
        }

        public void SetWillBeHidden()
        {
            WillBeHidden = true;
        }
    }
}
