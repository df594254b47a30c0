// Stand-in for the host platform: the device an application runs on; it answers in-process, keeps
// the values written to it by parameter id, and holds its file directory in memory (files are put
// here and listed through the directory service).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : IOnlineDevice10
    {
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

        public bool IsConnected { get; set; }

        public IDictionary<long, object> Values { get; } = new Dictionary<long, object>();

        public IOnlineVarRef[] PreparedVarRefs => OnlineVarRef.Prepared.ToArray();

        public void Disconnect()
        {
            IsConnected = false;
        }

        public void WriteVariables(IOnlineVarRef[] varRefs)
        {
            foreach (OnlineVarRef varRef in varRefs)
            {
                Values[varRef.ParameterId] = varRef.PreparedValue;
            }
        }

        public void PutFile(string name, byte[] content) => _files[name] = content;

        public IDirectoryFunctionService CreateDirFunctionService() => new DirectoryFunctionService(this);

        private sealed class DirectoryFunctionService : IDirectoryFunctionService
        {
            private readonly OnlineDevice _device;

            internal DirectoryFunctionService(OnlineDevice device)
            {
                _device = device;
            }

            public IAsyncResult BeginGetDirectoryInfos(AsyncCallback callback, object state, string path, bool bRecursive)
            {
                IDirInfo[] infos = _device._files.Select(f => (IDirInfo)new DirInfo(f.Key, f.Value.Length)).ToArray();
                var task = Task.Factory.StartNew(s => infos, state);
                task.ContinueWith(t => callback?.Invoke(t));
                return task;
            }

            public IDirInfo[] EndGetDirectoryInfo(IAsyncResult result) => ((Task<IDirInfo[]>)result).Result;
        }

        private sealed class DirInfo : IDirInfo
        {
            private readonly long _size;

            internal DirInfo(string name, long size)
            {
                Name = name;
                _size = size;
            }

            public string Name { get; }

            public string GetFileSize() => _size.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
