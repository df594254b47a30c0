using System;
using System.Windows.Forms;
using System.Drawing;
using Modbus.Client.Bindings;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core;
using CodeBase.ObjectBinding;
using _3S.ElreVia.Core.OnlineHelp;
using CodeBaseUI.Loader;
using _3S.ElreVia.VarDeclObject;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Components;
using CodeBaseUI.DeviceEditor;

#pragma warning disable SA1636,SA1611,SA1604

namespace Modbus.Client.ModulePages
{
    /// <summary>
    ///  ModbusGeneralParametersPage class manages the General Parameters Page of the Modbus Client Device.
    /// </summary>
    [TypeGuid("{f234d0e6-9d08-49db-9453-96c55f547571}")]
    public class ModbusGeneralParametersPage : ICodeBaseEditorPage
    {
        /// <summary>
        /// Object which represents the Control Instance of the General Parameters Page.
        /// </summary>
        private ModbusGeneralParametersControl _control;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusGeneralParametersPage"/> class.
        /// </summary>
        /// <param name="deviceEditorFrame">DeviceEditorFrame instance to be used in this constructor.</param>
        public ModbusGeneralParametersPage(IDeviceEditorFrame deviceEditorFrame)
        {
            _control = new ModbusGeneralParametersControl(deviceEditorFrame);
        }

        /// <summary>
        /// Gets control object which is in Device Editor in a tab.
        /// </summary>
        public Control Control
        {
            get
            {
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
                return Strings.ModbusClientGeneralParameters_PageName;
            }
        }

        /// <summary>
        /// Gets tab identifier.
        /// </summary>
        public string PageIdentifier
        {
            get
            {
                return "ModbusGeneralParameters";
            }
        }

        /// <summary>
        /// Reloads properties of this page.
        /// </summary>
        public void Reload()
        {
            _control.Reload();
        }

        /// <summary>
        /// Saves properties of this page.
        /// </summary>
        public void Save()
        {
            _control.Save();
        }

        /// <summary>
        /// Method for checking if one of the standard commands defined in the IStandardCommands3
        /// interface is supported by the control.
        /// </summary>
        /// <param name="commandGuid">The Guid of command.</param>
        /// <returns>Returns if supported.</returns>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        /// <summary>
        /// Method for the control to execute one of the standard commands defined in the IStandardCommands3
        ///  interface. The standard functions are as follows: Cut, Copy, Paste, Delete, PrintPreview,
        ///  PrintSetup, Undo, Find, Replace, ZoomIn, ZoomOut, GoToItem, Save, SaveAs, SaveAll, Compile,
        ///  Rebuild, CheckAll, ComparePLCSourceOnline.
        /// </summary>
        /// <param name="commandGuid">The Guid of command.</param>
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            // There is no need in this page
        }

        /// <summary>
        /// Method to mark a selected area in the device editor.
        /// The typical way to perform this function is to insert marks (like underlines or color) into the display of the device editor.
        /// This method is called by the device editor when it parses the declaration.
        /// Some standard functions are already supported by the device editor itself (like Goto, Find/Replace, ...) and will
        /// work also for the device editors even if this method is not implemented by the device editor.
        /// </summary>
        /// <param name="nPosition">The position to mark.</param>
        /// <param name="nLength">The length to mark.</param>
        /// <param name="tag">Not used.</param>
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
            _control.SelectPosition(nPosition, nLength);
        }

        /// <summary>
        /// Method to clear all previously set display markers.
        /// When an action in the device editor can replace an existing mark, this method is used.
        /// This method is called by the device editor when it parses the declaration.
        /// Some standard functions are already supported by the device editor itself (like Goto, Find/Replace, ...) and will
        /// work also for the device editors even if this method is not implemented by the device editor.
        /// </summary>
        /// <param name="tag">Not used.</param>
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
            lPosition = -1;
            sOffset = 0;
            nLength = 0;
        }

        /// <summary>
        /// Check if the currently selected area can be replaced, e.g. in case of IDeviceIndexed
        /// to ensure there are no changes. If the selected area cannot be replaced, return false.
        /// The editor will show an error message for the user. CanSelect will be called before
        /// selecting a block to avoid any change.
        /// </summary>
        /// <param name="position">The position of the text (cf msg parameter).</param>
        /// <param name="length">The length of the text (cf msg parameter).</param>
        /// <returns>Returns if the block can be replaced(delete or cut).
        /// TRUE if the sender can replace the text, false otherwise.</returns>
        public bool CanSelect(long position, int length)
        {
            return _control.CanSelectPosition(position, length);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _control != null)
            {
                _control.Dispose();
                _control = null;
            }
        }
    }
}
