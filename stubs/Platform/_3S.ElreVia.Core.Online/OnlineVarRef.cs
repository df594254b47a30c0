// Stand-in for the host platform: a watch on a device parameter (by id) or on a variable of an
// online application (by expression); a prepared value waits for the next write.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef : IOnlineVarRef6
    {
        internal static readonly List<OnlineVarRef> Prepared = new List<OnlineVarRef>();

        private readonly OnlineApplication _application;
        private readonly IExpression _expression;
        private object _preparedValue;

        public OnlineVarRef(long parameterId)
        {
            ParameterId = parameterId;
        }

        internal OnlineVarRef(OnlineApplication application, IExpression expression)
        {
            _application = application;
            _expression = expression;
        }

        public long ParameterId { get; }

        /// <summary>The watched variable's expression as text; null for a device parameter.</summary>
        internal string ExpressionText => _expression?.ToString();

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

        public event OnlineVarRefEventHandler Changed;

        /// <summary>A released watch is no longer told of its variable's changes.</summary>
        public void Release()
        {
            Prepared.Remove(this);
            _application?.Unwatch(this);
        }

        internal void RaiseChanged() => Changed?.Invoke(this);

        /// <summary>The application whose variable the watch monitors; null for a device parameter.</summary>
        internal OnlineApplication Application => _application;

        /// <summary>The prepared value is gone once written.</summary>
        internal void ClearPreparedValue()
        {
            _preparedValue = null;
            Prepared.Remove(this);
        }
    }
}
