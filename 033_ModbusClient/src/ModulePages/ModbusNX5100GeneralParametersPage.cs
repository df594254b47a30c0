/*
 * Wraps ModbusNX5100GeneralParametersControl as a device editor page and is placed first in
 * ModbusDeviceNX5100Editor. Reload, Save, Select and CanSelect are forwarded to the control. The
 * remaining page members return fixed values or do nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.DeviceEditor;


namespace Modbus.Client.ModulePages
{
    [TypeGuid("{d974661e-834f-4615-ba97-2d28d32287a6}")]
    public class ModbusNX5100GeneralParametersPage : CodeBaseUI.DeviceEditor.ICodeBaseEditorPage
    {
        /// <summary>
        /// This field is created in the constructor and set to null by Dispose, so the page cannot
        /// be used after disposal.
        /// </summary>
        private ModbusNX5100GeneralParametersControl _control;

        public ModbusNX5100GeneralParametersPage(IDeviceEditorFrame deviceEditorFrame)
        {
            _control = new ModbusNX5100GeneralParametersControl(deviceEditorFrame);
        }

        public System.Windows.Forms.Control Control
        {
            get { return _control; }
        }

        public System.Drawing.Icon Icon
        {
            get { return null; }
        }

        public string PageName
        {
            get { return Strings.ModbusClientDeviceGeneralParameters_PageName; }
        }

        public string PageIdentifier
        {
            // A fixed string, unlike PageName, which comes from the Strings resources.
            get { return "ModbusDeviceGeneralParameters"; }
        }

        public void Reload()
        {
            _control.Reload();
        }

        public void Save()
        {
            _control.Save();
        }

        /// <summary>
        /// No standard commands are offered, so ExecuteStandardCommand below has nothing to do.
        /// </summary>
        public bool CanExecuteStandardCommand(System.Guid commandGuid)
        {
            return false;
        }

        public void ExecuteStandardCommand(System.Guid commandGuid)
        {
        }

        /// <summary>
        /// Marking is not supported, and both Mark and UnmarkAll do nothing.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void Select(long nPosition, int nLength)
        {
            // The control forwards only the position to its loader.
            _control.SelectPosition(nPosition, nLength);
        }

        public void UnmarkAll(object tag)
        {
        }

        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void GetSelection(out long lPosition, out short sOffset, out int nLength)
        {
            // Always reports no selection: position -1 with zero offset and zero length.
            lPosition = -1;
            sOffset = 0;
            nLength = 0;
        }

        public bool CanSelect(long position, int length)
        {
            return _control.CanSelectPosition(position, length);
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The control is disposed only once, because setting it to null makes a second call do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _control != null)
            {
                _control.Dispose();
                _control = null;
            }
        }
        #endregion
    }
}
