/*
 * Event data carrying an error message and a state object of any type. Both are plain read-write
 * properties with no checks and stay null until set.
 */
using System;

namespace Evsatro.Forms.ModulePages.Modbus
{
    public class ValidateEventArgs : EventArgs
    {
        private string _errorMessage;
        private Object _state;

        public ValidateEventArgs() { }

        public string ErrorMessage
        {
            get { return this._errorMessage; }
            set { this._errorMessage = value; }
        }

        public Object State
        {
            get { return this._state; }
            set { this._state = value; }
        }
    }
}
