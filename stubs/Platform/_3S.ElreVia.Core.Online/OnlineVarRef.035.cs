// Stand-in for the host platform: the monitoring of a watch. No device answers a device
// parameter's watch here, so a resumed one stays reading and has no value; a watch of an
// application's variable has the value the application holds while it is logged in.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef
    {
        private VarRefState _state = VarRefState.PreparingInitialValue;

        public VarRefState State
        {
            get
            {
                if (_application == null)
                    return _state;
                if (!_application.IsLoggedIn)
                    return VarRefState.NotLoggedIn;
                return _application.TryGetValue(ExpressionText, out object _) ? VarRefState.Good : VarRefState.Unknown;
            }
        }

        public object Value => _application != null && _application.IsLoggedIn && _application.TryGetValue(ExpressionText, out object value) ? value : null;

        public IExpression Expression => _expression;

        public void ResumeMonitoring()
        {
            _state = VarRefState.ReadingValue;
        }

        public void SuspendMonitoring()
        {
        }
    }
}
