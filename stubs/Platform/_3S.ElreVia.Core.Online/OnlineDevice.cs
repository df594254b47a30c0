// Stand-in for the host platform: the device an application runs on; it answers in-process and keeps the values written to it, by parameter id.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineDevice : IOnlineDevice2
    {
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
    }
}
