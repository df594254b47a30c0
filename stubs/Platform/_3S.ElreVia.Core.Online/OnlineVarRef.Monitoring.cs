// Stand-in for the host platform: the monitoring of a watch. A device parameter's watch made by the
// parameter reads on the in-process device of its device object: the value written there, else the
// parameter's own (the device runs the configuration); one made by id alone stays reading and has no
// value. A watch of an application's variable has the value the application holds while it is logged in.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef
    {
        private VarRefState _state = VarRefState.PreparingInitialValue;
        private readonly OnlineDevice _device;
        private readonly IExpression _parameterExpression;
        private readonly object _parameterValue;

        /// <summary>A watch of a device parameter of the type on the device, which reads the value given where the device holds none.</summary>
        internal OnlineVarRef(long parameterId, OnlineDevice device, string stType, object parameterValue)
            : this(parameterId)
        {
            _device = device;
            _parameterExpression = new ParameterExpression(new TypeParser(stType).ParseTypeDeclaration());
            _parameterValue = parameterValue;
        }

        public VarRefState State
        {
            get
            {
                if (_device != null)
                    return _device.IsConnected ? VarRefState.Good : VarRefState.NotLoggedIn;
                if (_application == null)
                    return _state;
                if (!_application.IsLoggedIn)
                    return VarRefState.NotLoggedIn;
                return _application.TryGetValue(ExpressionText, out object _) ? VarRefState.Good : VarRefState.Unknown;
            }
        }

        public object Value
        {
            get
            {
                if (_device != null)
                    return !_device.IsConnected ? null : _device.Values.TryGetValue(ParameterId, out object written) ? written : _parameterValue;
                return _application != null && _application.IsLoggedIn && _application.TryGetValue(ExpressionText, out object value) ? value : null;
            }
        }

        public IExpression Expression => _expression ?? _parameterExpression;

        private sealed class ParameterExpression : IExpression
        {
            internal ParameterExpression(ICompiledType type)
            {
                Type = type;
            }

            public ICompiledType Type { get; }
        }

        public void ResumeMonitoring()
        {
            _state = VarRefState.ReadingValue;
        }

        public void SuspendMonitoring()
        {
        }
    }
}
