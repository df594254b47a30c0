// Stand-in for the host platform: the device an online application runs on, and its file directory service.
using System;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineDevice
    {
    }

    public interface IOnlineDevice10 : IOnlineDevice
    {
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
