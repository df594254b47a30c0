/*
 * Holds the project handle, object GUID, active style, target constraints and hotkey services
 * given at construction, and hands them to a visual element editor through
 * IVisualElemEditiorContext. Nothing is checked or copied, so a null argument or the caller's
 * array is returned exactly as it was passed.
 */
namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualObject;
    using PELTELOR.ElreVia.VisualStyles;

    /// <summary>
    /// VisualElem Editor Context
    /// </summary>
    internal class VisualElemEditorContext : IVisualElemEditiorContext
    {
        private IVisualElemTargetConstraint[] _targetConstraints;
        private int           _nProjectHandle;
        private Guid          _gdObject;
        private IVisualizationStyle _style;
        private IAvailableHotkeysProvider _availableHotkeys;
        private IHotkeysConfiguration _hotkeysConfig;

        /// <summary>
        /// The constraint array is kept by reference, so later changes the caller makes to its
        /// entries show through TargetConstraints.
        /// </summary>
        internal VisualElemEditorContext(int nProjectHandle, Guid gdObject, IVisualizationStyle style, IVisualElemTargetConstraint[] targetConstraints, IAvailableHotkeysProvider availableHotkeys, IHotkeysConfiguration hotkeysConfig)
        {
            _nProjectHandle = nProjectHandle;
            _gdObject       = gdObject;
            _style          = style;
            _targetConstraints = targetConstraints;
            _availableHotkeys = availableHotkeys;
            _hotkeysConfig = hotkeysConfig;
        }
        #region IVisualElemEditiorContext Members

        public IVisualElemTargetConstraint[] TargetConstraints
        {
            get {  return _targetConstraints; }
        }

        public int ProjectHandle
        {
            get { return _nProjectHandle; }
        }

        public Guid ObjectGuid
        {
            get { return _gdObject; }
        }

        public IVisualizationStyle CurrentlyActiveStyle
        {
            get { return _style; }
        }

        //#4.11.0.0
        public object AvailableHotkeysProvider
        {
            // The field is an IAvailableHotkeysProvider but is returned as object, so callers must
            // cast it back before using it.
            get { return _availableHotkeys; }
        }

        //#4.11.0.0
        public object HotkeysConfiguration
        {
            // The IHotkeysConfiguration is also returned as object and must be cast back.
            get { return _hotkeysConfig; }
        }
        #endregion
    }
}
