// Stand-in for the host platform: a watch on a device parameter (by id) or on a variable of an
// online application (by expression); a prepared value waits for the next write.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Online
{
    public class OnlineVarRef : IOnlineVarRef6
    {
        internal static readonly List<OnlineVarRef> Prepared = new List<OnlineVarRef>();

        private readonly OnlineApplication _application;
        private object _preparedValue;

        public OnlineVarRef(long parameterId)
        {
            ParameterId = parameterId;
        }

        internal OnlineVarRef(OnlineApplication application, string expression)
        {
            _application = application;
            Expression = expression;
        }

        public long ParameterId { get; }

        /// <summary>The watched variable's expression; null for a device parameter.</summary>
        public string Expression { get; }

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

        /// <summary>The variable's value; null until the application is logged in and the variable has one.</summary>
        public object Value => _application != null && _application.IsLoggedIn && _application.TryGetValue(Expression, out object value) ? value : null;

        public VarRefState State => _application == null || !_application.IsLoggedIn ? VarRefState.NotLoggedIn
            : _application.TryGetValue(Expression, out object _) ? VarRefState.Good : VarRefState.Unknown;

        public event OnlineVarRefEventHandler Changed;

        public void Release()
        {
            Prepared.Remove(this);
        }

        internal void RaiseChanged() => Changed?.Invoke(this);
    }
}
