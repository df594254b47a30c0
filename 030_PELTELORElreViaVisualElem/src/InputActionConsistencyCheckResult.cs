/*
 * Carries one consistency-check finding for an input action through the
 * IInputActionConsistencyCheckResult interface; the message, severity, position, action number and
 * duplicate flag are set once in the constructor and are only read afterwards.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    using System;

    using PELTELOR.ElreVia.Core.Messages;

    internal sealed class InputActionConsistencyCheckResult : IInputActionConsistencyCheckResult
    {
        private String _stMessage;

        private Severity _eSeverity;

        private long _lPosition;

        private int _iActionNr;

        private bool _bAvoidDuplicates;

        /// <summary>
        /// Being internal, only code in this assembly can create a result. Arguments are stored as
        /// given with no checks, so a null message comes back unchanged from Message.
        /// </summary>
        internal InputActionConsistencyCheckResult(String stMessage, Severity eSeverity, long lPosition, int iActionNr, bool bAvoidDuplicates)
        {
            this._stMessage = stMessage;
            this._eSeverity = eSeverity;
            this._lPosition = lPosition;
            this._iActionNr = iActionNr;
            this._bAvoidDuplicates = bAvoidDuplicates;
        }

        public string Message
        {
            get
            {
                return this._stMessage;
            }
        }

        public Severity Severity
        {
            get
            {
                return this._eSeverity;
            }
        }

        public long Position
        {
            get
            {
                return this._lPosition;
            }
        }

        public int ActionNr
        {
            get
            {
                return this._iActionNr;
            }
        }

        public bool AvoidDuplicates
        {
            get
            {
                return this._bAvoidDuplicates;
            }
        }
    }
}
