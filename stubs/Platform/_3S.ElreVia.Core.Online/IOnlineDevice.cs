// Stand-in for the host platform: the connection to the device an application runs on.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineDevice
    {
        bool IsConnected { get; }

        void Disconnect();

        void Connect();

        ITaggedServiceWriter CreateService(ushort nServiceGroup, ushort nServiceId);

        IServiceReader ExecuteService(ITaggedServiceWriter service);

        IAsyncResult BeginExecuteService(ITaggedServiceWriter service, AsyncCallback callback, object state);

        IServiceReader EndExecuteService(IAsyncResult result);
    }

    public interface IOnlineDevice2 : IOnlineDevice
    {
        IOnlineVarRef[] PreparedVarRefs { get; }

        void WriteVariables(IOnlineVarRef[] varRefs);
    }

    public interface IOnlineDevice3 : IOnlineDevice2
    {
        void SharedConnect(object oKey);

        void SharedDisconnect(object oKey);
    }
}
