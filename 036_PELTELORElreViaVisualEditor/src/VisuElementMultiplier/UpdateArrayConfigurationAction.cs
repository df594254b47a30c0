using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;
    /// <summary>
    /// Provides undo and redo functionality for locating visu element arrays with the right index after
    /// a multiplication (visualization mulitply command).
    /// </summary>
    internal sealed class UpdateArrayConfigurationAction : IUndoableAction
    {
        /// <summary>
        /// The editor and the element id are kept rather than the element itself, because undo and
        /// redo look the element up again after the object was reopened for modification.
        /// </summary>
        private VisualEditor _editor;
        private int _nId;
        private List<IArrayConfigurationEntry> _originalConfiguredArrays;
        private List<IArrayConfigurationEntry> _configuredArraysWithEffectiveIndexAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateArrayConfigurationAction" /> class.
        /// </summary>
        /// <param name="editor">The visual editor.</param>
        /// <param name="elem">The configured visu element.</param>
        /// <param name="configuredArrays">The configured arrays accessible via the specified element.</param>
        /// <param name="iIndex1stDim">The value of the 1st dimension / the row index.</param>
        /// <param name="iIndex2ndDim">The value of the 2nd dimension / the col index.</param>
        internal UpdateArrayConfigurationAction(VisualEditor editor, IVisualElem elem, List<IArrayConfigurationEntry> configuredArrays, int iIndex1stDim, int iIndex2ndDim)
        {
            _editor = editor;
            // The id is resolved now so that later lookups by id find the same element even if the
            // object instance is replaced.
            _nId = editor.FindElementId(elem);
            // This list is shared with the caller and its entries get OldValue written, so the
            // caller's entries are changed as a side effect.
            _originalConfiguredArrays = configuredArrays;
            _configuredArraysWithEffectiveIndexAccess = new List<IArrayConfigurationEntry>();
            IVisualElem5 vel = (IVisualElem5)elem;

            // Each clone sits at the same position as its original, so index i pairs the old and
            // the new value of one array.
            for (int i = 0; i < this._originalConfiguredArrays.Count; ++i)
            {
                // for each array configured, replace the placeholder with a valid index
                IArrayConfigurationEntry clone = (IArrayConfigurationEntry) _originalConfiguredArrays[i].Clone();
                this._configuredArraysWithEffectiveIndexAccess.Add(clone);
                // Read from the element as it is now, which still holds the placeholders; that
                // text becomes the undo value.
                string stValue = _originalConfiguredArrays[i].GetConfigurationEntry(vel);
                _originalConfiguredArrays[i].OldValue = stValue;
                // A null or empty value leaves NewValue of the clone as cloned, which Redo then
                // writes back unchanged.
                if (!string.IsNullOrEmpty(stValue))
                {
                    // Example: "arr[$FIRSTDIM$, $SECONDDIM$]" with indexes 2 and 5 becomes "arr[2,
                    // 5]". For a one-dimensional array only the first placeholder is present, so
                    // the second replace does nothing.
                    stValue = stValue.Replace(MultiplierCommand.FIRSTDIM_PLACEHOLDER, iIndex1stDim.ToString());
                    stValue = stValue.Replace(MultiplierCommand.SECONDDIM_PLACEHOLDER, iIndex2ndDim.ToString());
                    this._configuredArraysWithEffectiveIndexAccess[i].NewValue = stValue;
                }
            }
        }
        #region interface IUndoableAction
        public string Description
        {
            get
            {
                return string.Empty;
            }
        }
        public object Undo()
        {
            // Called first so the object is writable before its element is fetched and changed.
            this._editor.GetObjectToModify();
            IVisualElem5 vel = (IVisualElem5)this._editor.FindElementById(this._nId);
            for (int i = 0; i < this._originalConfiguredArrays.Count; ++i)
            {
                // OldValue may be null when the entry could not be read; SetConfigurationEntry is
                // then given null.
                this._originalConfiguredArrays[i].SetConfigurationEntry(vel, this._originalConfiguredArrays[i].OldValue);
            }
            // Forces the element to refresh after its bindings changed.
            vel.Update(VisualUpdateFlags.GeometryChange);
            return vel;
        }
        public object Redo()
        {
            this._editor.GetObjectToModify();
            IVisualElem5 vel = (IVisualElem5)this._editor.FindElementById(this._nId);
            for (int i = 0; i < this._configuredArraysWithEffectiveIndexAccess.Count; ++i)
            {
                this._configuredArraysWithEffectiveIndexAccess[i].SetConfigurationEntry(vel, this._configuredArraysWithEffectiveIndexAccess[i].NewValue);
            }
            vel.Update(VisualUpdateFlags.GeometryChange);
            return vel;

        }
        /// <summary>
        /// Never merged, so every multiply stays its own undo step.
        /// </summary>
        public bool Merge(IUndoableAction action)
        {
            return false;
        }
        #endregion
    }
}
