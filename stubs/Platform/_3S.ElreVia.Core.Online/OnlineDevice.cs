// Stand-in for the host platform: the device an application runs on; it answers in-process and keeps the values written to it, by parameter id.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : IOnlineDevice3
    {
        public bool IsConnected { get; set; }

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
    }
}
