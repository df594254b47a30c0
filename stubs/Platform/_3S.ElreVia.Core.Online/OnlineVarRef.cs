// Stand-in for the host platform: a watch on a device parameter; a prepared value waits for the next write.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef : IOnlineVarRef
    {
        internal static readonly List<OnlineVarRef> Prepared = new List<OnlineVarRef>();

        private object _preparedValue;

        public OnlineVarRef(long parameterId)
        {
            ParameterId = parameterId;
        }

        public long ParameterId { get; }

        public object PreparedValue
        {
            get { return _preparedValue; }
            set
            {
                _preparedValue = value;
                if (!Prepared.Contains(this))
                {
                    Prepared.Add(this);
                }
            }
        }

        public void Release()
        {
            Prepared.Remove(this);
        }

        public event OnlineVarRefEventHandler Changed;
    }
}
