// Stand-in for the host platform: a watched variable (or device parameter) on the device, its value
// and state, the value prepared for writing, and a change event.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public delegate void OnlineVarRefEventHandler(IOnlineVarRef varRef);

    public interface IOnlineVarRef
    {
        object Value { get; }

        VarRefState State { get; }

        object PreparedValue { get; set; }

        event OnlineVarRefEventHandler Changed;

        void Release();
    }

    public interface IOnlineVarRef2 : IOnlineVarRef
    {
    }

    public interface IOnlineVarRef6 : IOnlineVarRef2
    {
    }
}
