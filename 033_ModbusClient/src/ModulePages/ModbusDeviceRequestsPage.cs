using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.OnlineHelp;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using CodeBaseUI.DeviceEditor;

#pragma warning disable SA1636,SA1611,SA1604

namespace Modbus.Client.ModulePages
{
    /// <summary>
    ///  ModbusDeviceRequestsPage class manages the Device Requests Page of the Modbus Client Device.
    /// </summary>
    [TypeGuid("{cb1695cf-6969-4f2a-98b4-833ab43ea147}")]
    public class ModbusDeviceRequestsPage : ICodeBaseEditorPage, IEditorPageAppearance3
    {
        /// <summary>
        /// Object which represents the Control Instance of the Device Requests Page.
        /// </summary>
        private ModbusDeviceRequestsControl _control;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusDeviceRequestsPage"/> class.
        /// </summary>
        /// <param name="deviceEditorFrame">DeviceEditorFrame instance to be used in this constructor.</param>
        public ModbusDeviceRequestsPage(IDeviceEditorFrame deviceEditorFrame)
        {
            // The page owns this control for its whole life; Dispose releases it and sets the
            // field to null, so members called after Dispose will throw.
            _control = new ModbusDeviceRequestsControl(deviceEditorFrame);
        }

        /// <summary>
        /// Gets control object which is in Device Editor in a tab.
        /// </summary>
        public Control Control
        {
            get
            {
                // The device editor hosts this control as the tab content, so the same instance is
                // returned on every call.
                return _control;
            }
        }

        /// <summary>
        /// Gets tab icon.
        /// </summary>
        public Icon Icon
        {
            get
            {
                // Returning null leaves the tab without an icon.
                return null;
            }
        }

        /// <summary>
        /// Gets tab name.
        /// </summary>
        public string PageName
        {
            get
            {
                // The tab title comes from localized resources, so it follows the UI language.
                return Strings.ModbusClientDeviceRequests_PageName;
            }
        }

        /// <summary>
        /// Gets tab identifier.
        /// </summary>
        public string PageIdentifier
        {
            get
            {
                // This identifier is a fixed, non-localized key for the tab; changing it makes it
                // a different page identifier.
                return "ModbusDeviceRequests";
            }
        }

        /// <summary>
        /// Gets the controls which are not available during online mode.
        /// </summary>
        public IList<Control> OnlineModeExcludeList
        {
            get
            {
                // The list is taken from the control, so the control decides which of its child
                // controls are disabled while online.
                return _control.OnlineModeExcludeList;
            }
        }

        /// <summary>
        /// Sets the online mode.
        /// </summary>
        public bool IsOnline
        {
            set
            {
                // The page keeps no online state of its own; each change is passed straight to the
                // control.
                _control.UpdateOnlineMode(value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this page has online mode.
        /// </summary>
        [Obsolete("This property is not more used by IEditorPageAppearance3 and it always returns FALSE.")]
        public bool HasOnlineMode
        {
            get
            {
                // Kept only to satisfy the older interface; the value is fixed at false.
                return false;
            }
        }

        /// <summary>
        /// Reloads properties of this page.
        /// </summary>
        public void Reload()
        {
            // Reload and Save are passed straight to the control, which holds all parameter state.
            _control.Reload();
        }

        /// <summary>
        /// Saves properties of this page.
        /// </summary>
        public void Save()
        {
            _control.Save();
        }

        /// Method for checking if one of the standard commands defined in the IStandardCommands3
        /// interface is supported by the control.
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            // Command support is decided entirely by the control.
            return _control.CanExecuteStandardCommand(commandGuid);
        }

        /// Method for the control to execute one of the standard commands defined in the IStandardCommands3
        /// interface. The standard functions are as follows: Cut, Copy, Paste, Delete, PrintPreview,
        /// PrintSetup, Undo, Find, Replace, ZoomIn, ZoomOut, GoToItem, Save, SaveAs, SaveAll, Compile,
        /// Rebuild, CheckAll, ComparePLCSourceOnline.
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            // Executes the command on the control; callers are expected to check
            // CanExecuteStandardCommand first.
            _control.ExecuteStandardCommand(commandGuid);
        }

        /// Method to mark a selected area in the device editor.
        /// The typical way to perform this function is to insert marks (like underlines or color) into the display of the device editor.
        /// This method is called by the device editor when it parses the declaration.
        /// Some standard functions are already supported by the device editor itself (like Goto, Find/Replace, ...) and will
        /// work also for the device editors even if this method is not implemented by the device editor.
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void Mark(long nPosition, int nLength, object tag)
        {
            // There is no need in this control
        }

        /// <summary>
        /// Selects the specified range in control.
        /// </summary>
        /// <param name="nPosition">Start position of range.</param>
        /// <param name="nLength">Length of range.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void Select(long nPosition, int nLength)
        {
            // The length is passed through, but the control decides how much of the range it uses.
            _control.SelectPosition(nPosition, nLength);
        }

        /// Method to clear all previously set display markers.
        /// When an action in the device editor can replace an existing mark, this method is used.
        /// This method is called by the device editor when it parses the declaration.
        /// Some standard functions are already supported by the device editor itself (like Goto, Find/Replace, ...) and will
        /// work also for the device editors even if this method is not implemented by the device editor.
        public void UnmarkAll(object tag)
        {
            // There is no need in this control
        }

        /// <summary>
        /// Get the selected text. This method is called e.g. when the user wants to cut and copy.
        /// </summary>
        /// <param name="lPosition">Position of selected text.</param>
        /// <param name="sOffset">Offset of selected text.</param>
        /// <param name="nLength">Length of selected text.</param>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void GetSelection(out long lPosition, out short sOffset, out int nLength)
        {
            // A position of -1 with zero length reports that nothing is selected, so cut and copy
            // have no text to act on.
            lPosition = -1;
            sOffset = 0;
            nLength = 0;
        }

        /// <summary>
        /// Check if the currently selected area can be replaced, e.g. in case of IDeviceIndexed to ensure
        /// there are no changes. If the selected area cannot be replaced, return false. The editor will show
        /// an error message for the user. CanSelect will be called before selecting a block to avoid any change.
        /// </summary>
        /// <param name="position">The position of the text (cf msg parameter).</param>
        /// <param name="length">The length of the text (cf msg parameter).</param>
        /// <returns>Returns if the block can be replaced(delete or cut). TRUE if the sender can replace the text, false otherwise.</returns>
        public bool CanSelect(long position, int length)
        {
            // The control decides whether the position may be selected before the editor selects
            // or replaces it.
            return _control.CanSelectPosition(position, length);
        }

        public void Dispose()
        {
            // Dispose(true) releases the control, and SuppressFinalize skips finalization because
            // there is nothing left to clean up.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The null check makes repeated Dispose calls harmless, since the field is cleared
            // after the first call.
            if (disposing && _control != null)
            {
                _control.Dispose();
                _control = null;
            }
        }
    }
}
