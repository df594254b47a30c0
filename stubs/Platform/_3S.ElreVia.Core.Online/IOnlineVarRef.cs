// Stand-in for the host platform: a watched variable on the device and the value prepared for writing.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineVarRef
    {
        object PreparedValue { get; set; }

        void Release();

        VarRefState State { get; }

        object Value { get; }

        _3S.ElreVia.Core.LanguageModel.IExpression Expression { get; }

        void ResumeMonitoring();

        void SuspendMonitoring();

        event OnlineVarRefEventHandler Changed;
    }
}
