// Stand-in for the host platform: a gateway of the online manager and its driver's parameters
// (address, port, ...), and a gateway the online manager holds.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Online.GwClient;

namespace _3S.ElreVia.Core.Online
{
    public interface IGateway
    {
        IGatewayParams DriverParameters { get; }

        string Name { get; }

        Guid GatewayGuid { get; }

        Guid DriverGuid { get; }
    }

    public interface IGatewayParams
    {
        object this[int index] { get; set; }

        /// <summary>The ids of the parameters the set holds.</summary>
        int[] Ids { get; }
    }

    public class Gateway : IGateway, IGatewayParams, IGateway2
    {
        public Guid GatewayGuid { get; set; } = Guid.NewGuid();

        public List<object> Parameters { get; } = new List<object>();

        public IGatewayParams DriverParameters => this;

        public object this[int index]
        {
            get => Parameters[index];
            set
            {
                while (Parameters.Count <= index)
                {
                    Parameters.Add(null);
                }

                Parameters[index] = value;
            }
        }

        public int[] Ids => Enumerable.Range(0, Parameters.Count).ToArray();

        public string Name { get; set; }

        public Guid DriverGuid { get; set; }

        public bool IsConnected { get; private set; }

        public void Connect() => IsConnected = true;

        public void Disconnect() => IsConnected = false;

        /// <summary>
        /// No device is reached through this stand-in (there is no network behind it): the search
        /// ends at once without naming a device.
        /// </summary>
        public IAsyncResult BeginResolveBlockDriverAddress(BlockDriverType driverType, byte flags, byte addressBits, byte[] address, EnumDevicesCallback deviceFound, AsyncCallback completed, object state)
        {
            var result = new CompletedResult(state);
            completed?.Invoke(result);
            return result;
        }

        public void EndResolveBlockDriverAddress(IAsyncResult asyncResult)
        {
        }

        private sealed class CompletedResult : IAsyncResult
        {
            internal CompletedResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; }

            public System.Threading.WaitHandle AsyncWaitHandle { get; } = new System.Threading.ManualResetEvent(true);

            public bool CompletedSynchronously => true;

            public bool IsCompleted => true;
        }
    }
}
