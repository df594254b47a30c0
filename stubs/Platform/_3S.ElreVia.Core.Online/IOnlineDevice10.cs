// Stand-in for the host platform: the device with its file directory service.
using System;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineDevice10 : IOnlineDevice2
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
