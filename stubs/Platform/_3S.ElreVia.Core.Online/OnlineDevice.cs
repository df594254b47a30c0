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

        public Guid DeviceObjectGuid { get; set; }

        public IDictionary<long, object> Values { get; } = new Dictionary<long, object>();

        public IOnlineVarRef[] PreparedVarRefs => OnlineVarRef.Prepared.ToArray();

        public void Disconnect()
        {
            IsConnected = false;
        }

        /// <summary>The services the device knows, by service group and id, and how it answers them.</summary>
        public IDictionary<(ushort, ushort), Func<ServiceRequest, ServiceReply>> Services { get; } = new Dictionary<(ushort, ushort), Func<ServiceRequest, ServiceReply>>();

        /// <summary>The error tag of a reply, and the code of a service the device does not know.</summary>
        public const uint ErrorTagId = 65407;

        public const ushort ServiceUnknown = 0x0301;

        public void Connect()
        {
            IsConnected = true;
        }

        public ITaggedServiceWriter CreateService(ushort nServiceGroup, ushort nServiceId)
        {
            return new ServiceRequest(nServiceGroup, nServiceId);
        }

        /// <summary>
        /// Answers the request through the service the device knows; a service it does not know is
        /// answered with the error tag "service unknown".
        /// </summary>
        public IServiceReader ExecuteService(ITaggedServiceWriter service)
        {
            if (!IsConnected)
            {
                throw new DeviceNotConnectedException();
            }
            var request = (ServiceRequest)service;
            if (Services.TryGetValue((request.ServiceGroup, request.ServiceId), out Func<ServiceRequest, ServiceReply> answer))
            {
                return answer(request);
            }
            var reply = new ServiceReply();
            var error = new ServiceTag(ErrorTagId, true);
            error.Write(ServiceUnknown);
            reply.Tags.Add(error);
            return reply;
        }

        public IAsyncResult BeginExecuteService(ITaggedServiceWriter service, AsyncCallback callback, object state)
        {
            // The device answers at once; a caller sees CompletedSynchronously and takes the reply
            // itself, so the callback is not called.
            return new ExecutedService(ExecuteService(service), state);
        }

        public IServiceReader EndExecuteService(IAsyncResult result)
        {
            return ((ExecutedService)result).Reply;
        }

        /// <summary>A service the device has answered at once.</summary>
        private sealed class ExecutedService : IAsyncResult
        {
            internal ExecutedService(IServiceReader reply, object state)
            {
                Reply = reply;
                AsyncState = state;
            }

            internal IServiceReader Reply { get; }

            public object AsyncState { get; }

            public System.Threading.WaitHandle AsyncWaitHandle { get; } = new System.Threading.ManualResetEvent(true);

            public bool CompletedSynchronously => true;

            public bool IsCompleted => true;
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
