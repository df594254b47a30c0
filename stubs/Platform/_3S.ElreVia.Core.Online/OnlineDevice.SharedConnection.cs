// Stand-in for the host platform: the shared connection to an online device; it answers in-process.
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : IOnlineDevice3
    {
        private readonly HashSet<object> _sharers = new HashSet<object>();
        private bool _bConnectedBeforeSharing;

        /// <summary>Connected for the key until it disconnects; after the last key the device is as before (a login keeps it connected).</summary>
        public void SharedConnect(object oKey)
        {
            if (_sharers.Count == 0)
                _bConnectedBeforeSharing = IsConnected;
            _sharers.Add(oKey);
            IsConnected = true;
        }

        public void SharedDisconnect(object oKey)
        {
            if (_sharers.Remove(oKey) && _sharers.Count == 0)
                IsConnected = _bConnectedBeforeSharing;
        }
    }
}
