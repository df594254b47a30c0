using System;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Representation of an array configured via an input action element
    /// </summary>
    internal sealed class InputArrayConfigurationEntry : AbstractArrayConfigurationEntry, IArrayConfigurationEntry
    {
        /// <summary>
        /// Position of the input event in the element's event array, as found during analysis.
        /// </summary>
        private int _iIndexEvent;
        /// <summary>
        /// Position of the action inside that event's action list.
        /// </summary>
        private int _iIndexAction;
        /// <summary>
        /// Tag of the snippet inside the action; snippets are matched by tag, not by position.
        /// </summary>
        private byte _byTag;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputArrayConfigurationEntry" /> class.
        /// </summary>
        /// <param name="arrayInfo">The array info.</param>
        /// <param name="iIndexEvent">The index of the associated input event list.</param>
        /// <param name="iIndexAction">The index associated action list.</param>
        /// <param name="byTag">Wich snippet is configured (array)</param>
        internal InputArrayConfigurationEntry(ArrayInformation arrayInfo, int iIndexEvent, int iIndexAction, byte byTag)
            : base(arrayInfo)
        {
            _iIndexEvent = iIndexEvent;
            _iIndexAction = iIndexAction;
            _byTag = byTag;
        }

        /// <summary>
        /// The method tries to find the input action for this snippet.
        /// </summary>
        /// <returns><c>null</c> or the input action.</returns>
        private IInputAction4 FindInputAction(IVisualElem elem)
        {
            IInputAction4 result = null;

            // Each level may be missing; any gap gives null, which callers treat as "nothing to
            // read or write".
            IInputConfiguration iconfig = elem.InputConfiguration;
            if (null != iconfig)
            {
                IInputEvent[] events = iconfig.InputEvents;
                if (events != null)
                {
                    // Index is only checked against the upper bound; it comes from a loop that
                    // starts at zero.
                    if (_iIndexEvent < events.Length)
                    {
                        IInputEvent ievent = events[this._iIndexEvent];
                        IInputAction[] iactions = ievent.Actions;
                        if ((iactions != null) && (this._iIndexAction < iactions.Length))
                        {
                            // Actions not of type IInputAction4 cannot hold snippets and yield
                            // null.
                            result = iactions[this._iIndexAction] as IInputAction4;
                        }
                    }
                }
            }

            return result;
        }

        #region IArrayConfigurationEntry
        /// <summary>
        /// Gets the value of this array configuration entry
        /// </summary>
        /// <returns>The string value of this entry</returns>
        public override string GetConfigurationEntry(IVisualElem5 elem)
        {
            string result = null;

            IInputAction4 iaction = FindInputAction(elem);

            if (null != iaction)
            {
                // The first snippet with a matching tag wins; if none matches the result stays
                // null.
                foreach (IInputCodeSnippet snippet in iaction.STSnippets)
                {
                    if (this._byTag == snippet.Tag)
                    {
                        result = snippet.Code;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the value of this array configuration entry
        /// </summary>
        /// <param name="elem">The visual element</param>
        /// <param name="stValue">The new value</param>
        public override void SetConfigurationEntry(IVisualElem5 elem, string stValue)
        {
            // If the action can no longer be found the write is silently skipped.
            IInputAction4 iaction = FindInputAction(elem);
            if (null != iaction)
            {
                iaction.SetSnippetValue(stValue, this._byTag);
            }
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// Creates a clone
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            // Copies the locating data and both values so the clone can be edited without touching
            // the original.
            return new InputArrayConfigurationEntry(this._arrayInfo, this._iIndexEvent, this._iIndexAction, this._byTag)
            {
                NewValue = this.NewValue,
                OldValue = this.OldValue
            };
        }
        #endregion
   }
}
