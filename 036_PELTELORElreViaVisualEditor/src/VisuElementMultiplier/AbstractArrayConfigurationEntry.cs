using System;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Base class for array configuration entries
    /// </summary>
    internal abstract class AbstractArrayConfigurationEntry: IArrayConfigurationEntry
    {
        /// <summary>
        /// The array information
        /// </summary>
        protected ArrayInformation _arrayInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractArrayConfigurationEntry" /> class.
        /// </summary>
        /// <param name="arrayInfo">The array information.</param>
        internal AbstractArrayConfigurationEntry(ArrayInformation arrayInfo)
        {
            // The array information is shared with clones, not copied; every entry for one element
            // holds a reference to the structure found during analysis.
            _arrayInfo = arrayInfo;
        }

        #region IArrayConfigurationEntry implementation
        /// <summary>
        /// Gets the array info of this entry
        /// </summary>
        /// <value>The array information of this entry.</value>
        public ArrayInformation ConfiguredArray
        {
            // Used to compare structures across entries and to size the dialog; the first entry's
            // array is taken as the reference for all others.
            get { return _arrayInfo; }
        }

        /// <summary>
        /// Gets or sets the value after this array has been configured.
        /// </summary>
        /// <value>The new value.</value>
        public string NewValue { get; set; }

        /// <summary>
        /// Gets or sets the value before this array has been configured
        /// </summary>
        /// <value>The old value.</value>
        public string OldValue { get; set; }

        /// <summary>
        /// Gets the value of this array configuration entry.
        /// </summary>
        /// <returns>The string value of this entry.</returns>
        public abstract string GetConfigurationEntry(IVisualElem5 elem);

        /// <summary>
        /// Sets the value of this array configuration entry
        /// </summary>
        /// <param name="elem">The visual element</param>
        /// <param name="stValue">The new value</param>
        public abstract void SetConfigurationEntry(IVisualElem5 elem, string stValue);
        #endregion

        #region ICloneable
        /// <summary>
        /// Creates a clone
        /// </summary>
        public abstract object Clone();
        #endregion
    }
}
