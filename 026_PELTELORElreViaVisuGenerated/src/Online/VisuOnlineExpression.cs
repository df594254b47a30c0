using System;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.VisuGenerated.Visualisation;

namespace PELTELOR.ElreVia.VisuGenerated.Online
{
    /// <summary>
    /// An IEC expression of a running visualisation, watched in its online application, or a value
    /// that is known without the device (a literal). Where the watch cannot be created the exception
    /// is kept and, unless errors are ignored, reported at the element's source position.
    /// </summary>
    internal sealed class VisuOnlineExpression
    {
        private readonly Guid _gdOnlineApplication;
        private readonly IVisualisationIEC _visualisationIEC;
        private readonly IVisuMessageManager _messageManager;
        private readonly VisualizationData _visualizationData;
        private readonly long _lSourcePosition;
        private readonly TypeClass _resultType;
        private readonly bool _bIgnoreErrors;
        private readonly IOnlineVarRef _varRef;
        private readonly object _value;

        internal VisuOnlineExpression(Guid gdOnlineApplication, string stExpression, IVisualisationIEC visualisationIEC,
            IVisuMessageManager messageManager, VisualizationData visualizationData, long lSourcePosition, TypeClass resultType, bool bIgnoreErrors)
        {
            _gdOnlineApplication = gdOnlineApplication;
            _visualisationIEC = visualisationIEC;
            _messageManager = messageManager;
            _visualizationData = visualizationData;
            _lSourcePosition = lSourcePosition;
            _resultType = resultType;
            _bIgnoreErrors = bIgnoreErrors;
            try
            {
                _varRef = APEnvironment.OnlineMgr.CreateWatch(gdOnlineApplication, stExpression);
            }
            catch (Exception e)
            {
                CreationException = e;
                if (!bIgnoreErrors && messageManager != null)
                {
                    messageManager.AddError(e.Message, lSourcePosition);
                }
            }
        }

        /// <summary>A value known without the device; its state is always that the value was read.</summary>
        internal VisuOnlineExpression(object value, VisualizationData visualizationData)
        {
            _value = value;
            _visualizationData = visualizationData;
        }

        /// <summary>The same kind of expression for another expression text.</summary>
        internal VisuOnlineExpression CreateCopy(string stExpression)
        {
            if (_varRef == null && CreationException == null)
            {
                return new VisuOnlineExpression(stExpression, _visualizationData);
            }
            return new VisuOnlineExpression(_gdOnlineApplication, stExpression, _visualisationIEC, _messageManager, _visualizationData, _lSourcePosition, _resultType, _bIgnoreErrors);
        }

        internal Exception CreationException { get; }

        internal VarRefState State
        {
            get
            {
                if (_varRef != null)
                {
                    return _varRef.State;
                }
                return CreationException == null ? VarRefState.Value : VarRefState.Unknown;
            }
        }

        internal object Value
        {
            get { return _varRef != null ? _varRef.Value : _value; }
        }

        internal void Resume()
        {
            if (_varRef != null)
            {
                _varRef.ResumeMonitoring();
            }
        }

        internal void Suspend()
        {
            if (_varRef != null)
            {
                _varRef.SuspendMonitoring();
            }
        }
    }
}
