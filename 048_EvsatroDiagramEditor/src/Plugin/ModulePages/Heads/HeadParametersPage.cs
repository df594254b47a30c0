using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.Heads
{
    [TypeGuid("{0655a12e-a0a0-499b-82a8-53944f46c1ed}")]
    public class HeadParametersPage : CodeBaseUI.DeviceEditor.ICodeBaseEditorPage
    {
        #region Properties
        public Control Control { get { return _control; } }
        public Icon Icon { get { return null; } }
        public string PageName { get { return global::Evsatro.Resources.Strings.HeadParametersPage_Name; } }
        /// <summary>
        /// This fixed identifier is separate from the localised PageName and must stay stable.
        /// </summary>
        public string PageIdentifier { get { return "HeadParameters"; } }
        #endregion Properties

        #region Construction
        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="deviceEditorFrame">The view that defines the document structure.</param>
        public HeadParametersPage(IDeviceEditorFrame deviceEditorFrame)
        {
            // The control is created with the page and owned by it. It is disposed and released
            // only in Dispose(bool).
            _control = new HeadParametersControl(deviceEditorFrame);
        }
        #endregion Construction

        #region Methods
        public void Reload()
        {
            _control.Reload();
        }

        public void Save()
        {
            _control.Save();
        }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return _control.CanExecuteStandardCommand(commandGuid);
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
            _control.ExecuteStandardCommand(commandGuid);
        }

        /// <summary>
        /// Something must hold the selection in an editor pane. This marks text with a 'tag'. Tools like errors, where-used
        /// or search in files use this way.
        /// </summary>
        /// <param name="nPosition">Start point within editor.</param>
        /// <param name="nLength">Length of selection.</param>
        /// <param name="tag">User defined.</param>
        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        /// <summary>
        /// Select the text indicated by the position and the length.
        /// </summary>
        /// <param name="nPosition">Start from left.</param>
        /// <param name="nLength">Length from start to select.</param>
        public void Select(long nPosition, int nLength)
        {
            // Selection is forwarded to the control, which uses only the position. The length is
            // ignored there.
            _control.SelectPosition(nPosition, nLength);
        }

        /// <summary>
        /// Remove all markings of the supplied tag from all buffers. If the tag is null, all markings are removed.
        /// </summary>
        /// <param name="tag">User defined</param>
        public void UnmarkAll(object tag)
        {
        }

        /// <summary>
        /// The tab order handler needs to know the current selection.
        /// </summary>
        /// <param name="lPosition">Position indicator where to start to count.</param>
        /// <param name="sOffset">The count offset = distance from line start.</param>
        /// <param name="nLength">The number of positions after start select.</param>
        public void GetSelection(out long lPosition, out short sOffset, out int nLength)
        {
            // This is a constant answer: position -1, offset 0, length 0. MappingsPage uses 0 and
            // -1 for the same call.
            lPosition = -1;
            sOffset = 0;
            nLength = 0;
        }

        public bool CanSelect(long position, int length)
        {
            // The length is passed on but the control checks the position alone.
            return _control.CanSelectPosition(position, length);
        }

        public void Dispose()
        {
            // Control resources are released first, then finalization is suppressed for this page.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Methods

        private HeadParametersControl _control;

        protected virtual void Dispose(bool disposing)
        {
            // The null check makes a second Dispose a no-op. After Dispose, Control returns null,
            // and Reload, Save, Select and CanSelect must not be called.
            if (disposing && _control != null)
            {
                _control.Dispose();
                _control = null;
            }
        }
    }
}
