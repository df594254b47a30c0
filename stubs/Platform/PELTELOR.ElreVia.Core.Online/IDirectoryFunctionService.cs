// Stand-in for the host platform: a device's file directory service, as the visualisation plug-ins are handed it.
using System;

namespace PELTELOR.ElreVia.Core.Online
{
    public interface IDirectoryFunctionService
    {
        void CreateDirectory(string stPath);

        IAsyncResult BeginGetDirectoryInfos(AsyncCallback callback, object state, string stPath, bool bRecursive);

        void CancelGetDirectoryInfo(IAsyncResult result);

        IDirInfo[] EndGetDirectoryInfo(IAsyncResult result);
    }
}
