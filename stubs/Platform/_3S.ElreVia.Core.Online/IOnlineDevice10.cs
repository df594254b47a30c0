// Stand-in for the host platform: the device with its custom services (a request of a service group
// and command, written by the caller, and the device's answer) and its file directory service.
using System;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineDevice10 : IOnlineDevice3
    {
        /// <summary>The device object the online device stands for.</summary>
        Guid DeviceObjectGuid { get; }

        ICustomServiceWriter CreateCustomService(long serviceGroup, int command, int protocolId);

        IServiceReader ExecuteService(ICustomServiceWriter service);

        IDirectoryFunctionService CreateDirFunctionService();
    }

    public interface IDirectoryFunctionService
    {
        IAsyncResult BeginGetDirectoryInfos(AsyncCallback callback, object state, string path, bool bRecursive);

        IDirInfo[] EndGetDirectoryInfo(IAsyncResult result);
    }

    public interface IDirInfo
    {
        string Name { get; }

        string GetFileSize();
    }
}
