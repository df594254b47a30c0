using System;

namespace PELTELOR.ElreVia.VisuGenerated.Assignments
{
    /// <summary>
    /// One value of an element's member: the member's id and path and the value set on the
    /// element's IEC instance.
    /// </summary>
    abstract class Assignment : IAssignment2
    {
        [NonSerialized()] protected long _lId;
        [NonSerialized()] protected string _stCompletePath;
        [NonSerialized()] protected object _value;

        public long Id
        {
            get { return _lId; }
            set { _lId = value; }
        }

        public string CompletePath
        {
            get { return _stCompletePath; }
        }

        public object Value
        {
            get { return _value; }
        }

        public long SourcePosition { get; private set; }

        public bool ExpressionAllowed { get; private set; }

        /// <summary>The IEC type the assignment's value has exactly; set by the collectors.</summary>
        public string ExactType { get; set; }

        /// <summary>A copy of this assignment for another value.</summary>
        public abstract IAssignment CreateCopy(object value);

        protected void Initialize(long lId, object value, string stCompletePath, bool bExpressionAllowed, long lSourcePosition, string stType)
        {
            _lId = lId;
            _value = value;
            _stCompletePath = stCompletePath;
            ExpressionAllowed = bExpressionAllowed;
            SourcePosition = lSourcePosition;
        }
    }

    /// <summary>An update assignment that stands for an error found while it was collected; it carries the element's error code.</summary>
    class ErrorUpdateAssignment : UpdateAssignment
    {
        internal ErrorUpdateAssignment(uint uiErrorCode)
        {
            ErrorCode = uiErrorCode;
        }

        public uint ErrorCode { get; }
    }

    /// <summary>An update assignment of a variable whose value is shown through a conversion.</summary>
    class VariableWithConversionUpdateAssignment : UpdateAssignment
    {
        /// <summary>Whether the converted value could be read.</summary>
        public bool IsGood()
        {
            return VisuOnlineExpression != null && VisuOnlineExpression.State == PELTELOR.ElreVia.Core.Online.VarRefState.Value;
        }

        public object GetValue()
        {
            return VisuOnlineExpression.Value;
        }
    }
}
