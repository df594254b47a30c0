// Stand-in for the host platform: a watched variable (or device parameter) on the device, its value
// and state, the value prepared for writing, and a change event.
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

        /// <summary>The value as the bytes the device holds; null without a value.</summary>
        byte[] RawValue { get; }

        _3S.ElreVia.Core.LanguageModel.IExpression Expression { get; }

        void ResumeMonitoring();

        void SuspendMonitoring();

        event OnlineVarRefEventHandler Changed;

        /// <summary>Whether the device holds the variable forced to a value.</summary>
        bool Forced { get; }
    }

    public interface IOnlineVarRef2 : IOnlineVarRef
    {
    }

    public interface IOnlineVarRef5 : IOnlineVarRef2
    {
        /// <summary>Prepares the value given as the bytes the device holds.</summary>
        void SetPreparedRawValue(byte[] rawValue);
    }

    public interface IOnlineVarRef6 : IOnlineVarRef5
    {
        /// <summary>What the watch monitors; null for a watch of no expression.</summary>
        IMonitoringExpression GetMonitoringExpression();
    }
}
