using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using CodeBaseUI.DeviceEditor;

namespace Modbus.Client.ModulePages
{
    /// <summary>
    /// Page with general parameters for Modbus Masters and Clients.
    /// </summary>
    [TypeGuid("{8dbf3400-534d-4bc5-8330-b9c5092a9f98}")]
    public class ModbusDeviceGeneralParametersPage : ICodeBaseEditorPage, IEditorPage3, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusDeviceGeneralParametersPage"/> class.
        /// </summary>
        /// <param name="deviceEditorFrame">the device editor frame</param>
        public ModbusDeviceGeneralParametersPage(IDeviceEditorFrame deviceEditorFrame)
        {
            // The page owns this control and releases it in Dispose(bool).
            _control = new ModbusDeviceGeneralParametersControl(deviceEditorFrame);
        }

        /// <summary>
        /// <see cref="IEditorPage.Control" />.
        /// </summary>
        public Control Control => _control;

        /// <summary>
        /// <see cref="IEditorPage.Icon" />.
        /// </summary>
        public Icon Icon => null;

        /// <summary>
        /// <see cref="IEditorPage.PageName" />.
        /// </summary>
        public string PageName => Strings.ModbusClientDeviceGeneralParameters_PageName;

        /// <summary>
        /// <see cref="IEditorPage2.PageIdentifier" />.
        /// </summary>
        public string PageIdentifier => "ModbusDeviceGeneralParameters";

        /// <summary>
        /// <see cref="IEditorPage.Reload" />.
        /// </summary>
        public void Reload()
        {
            _control.Reload();
        }

        /// <summary>
        /// <see cref="IEditorPage.Save" />.
        /// </summary>
        public void Save()
        {
            _control.Save();
        }

        /// <summary>
        /// <see cref="IEditorPage.CanExecuteStandardCommand" />.
        /// </summary>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            // No standard commands are supported, so ExecuteStandardCommand is left empty.
            return false;
        }

        /// <summary>
        /// <see cref="IEditorPage.ExecuteStandardCommand" />.
        /// </summary>
        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        /// <summary>
        /// <see cref="IEditorPage2.Mark" />.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation",
            Justification = "Hungarian notation is used by the interface.")]
        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        /// <summary>
        /// <see cref="IEditorPage2.Select" />.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation",
            Justification = "Hungarian notation is used by the interface.")]
        public void Select(long nPosition, int nLength)
        {
            // Selection is passed on to the control, which asks the parameter loader to focus the
            // field at that position.
            _control.SelectPosition(nPosition, nLength);
        }

        /// <summary>
        /// <see cref="IEditorPage2.UnmarkAll" />
        /// </summary>
        public void UnmarkAll(object tag)
        {
        }

        /// <summary>
        /// <see cref="IEditorPage2.GetSelection" />.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation",
            Justification = "Hungarian notation is used by the interface.")]
        public void GetSelection(out long lPosition, out short sOffset, out int nLength)
        {
            // A position of -1 with zero length reports that nothing is selected on this page.
            lPosition = -1;
            sOffset = 0;
            nLength = 0;
        }

        /// <summary>
        /// <see cref="IEditorPage3.CanSelect" />.
        /// </summary>
        public bool CanSelect(long position, int length)
        {
            // Uses the same position check as Select, so only positions the loader can show are
            // reported as selectable.
            return _control.CanSelectPosition(position, length);
        }

        /// <summary>
        /// <see cref="IDisposable.Dispose" />.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization is harmless even without a finalizer and keeps the standard
            // dispose pattern for derived classes.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the page control.
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Setting the field to null makes repeated Dispose calls do nothing. After this,
            // Control returns null and Reload, Save and Select would fail.
            if (disposing && _control != null)
            {
                _control.Dispose();
                _control = null;
            }
        }

        private ModbusDeviceGeneralParametersControl _control;
    }
}
