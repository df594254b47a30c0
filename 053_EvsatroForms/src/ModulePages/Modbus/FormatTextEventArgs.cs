/*
 * Event data that handlers fill in and the raiser reads back. EditMappingData raises a new
 * instance each time and copies Text into a label, so the label gets null when no handler sets
 * Text.
 */
using System;

namespace Evsatro.Forms.ModulePages.Modbus
{
    public class FormatTextEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// With several handlers, the last one to assign Text wins.
        /// </summary>
        private string _text;
        private Object _state;

        #endregion


        #region Constructor

        public FormatTextEventArgs()
        {
        }

        #endregion


        #region Properties

        /// <summary>
        ///   Gets or sets the text.
        /// </summary>
        /// <value>
        ///   The text.
        /// </value>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        public Object State
        {
            get
            {
                return _state;
            }
            set
            {
                this._state = value;
            }
        }

        #endregion
    }
}
