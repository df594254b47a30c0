/*
 * Exposes the general-parameters control as a device editor page identified by its type GUID,
 * forwarding reload, save, online mode, selection and standard commands to that control. Only the
 * constructor that takes a frame creates the control. With the parameterless constructor, Control
 * returns null and the other members have no control to forward to.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;

namespace Modbus.Server.ModulePages
{
    [TypeGuid("{EB8B8163-6AEF-4741-A4FC-BE1A151136AA}")]
    public class ModbusServerGeneralParametersPage : CodeBaseUI.DeviceEditor.ICodeBaseEditorPage
    {
        ModbusServerGeneralParametersControl _control;

        public ModbusServerGeneralParametersPage(IDeviceEditorFrame deviceEditorFrame)
        {
            _control = new ModbusServerGeneralParametersControl(deviceEditorFrame);
        }

        public ModbusServerGeneralParametersPage()
        {
            
        }

        public Control Control { get { return _control; } }
        /// <summary>
        /// No icon is provided for this page.
        /// </summary>
        public System.Drawing.Icon Icon { get { return null; } }
        public string PageName { get { return Strings.ModbusServer_GeneralParameters; } }
        public string PageIdentifier { get { return "ModbusServerGeneralParameters"; } }
        public IList<Control> OnlineModeExcludeList { get { return _control.OnlineModeExcludeList; } }

        /// <summary>
        /// Write-only: setting the value switches the control's online handling, and there is
        /// nothing to read back.
        /// </summary>
        public bool IsOnline { set { _control.UpdateOnlineMode(value); } }
        [Obsolete("This property is not more used by IEditorPageAppearance3 and it always returns FALSE.")]
        public bool HasOnlineMode { get { return false; } }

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

#pragma warning disable 1591

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void Mark(long nPosition, int nLength, object tag) { }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void Select(long nPosition, int nLength)
        {
            _control.SelectPosition(nPosition, nLength);
        }

        public void UnmarkAll(object tag) { }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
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
        
#pragma warning restore 1591

        /// <summary>
        /// Dispose of the control.
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup and then skips finalization, following the standard dispose
            // pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the control.
        /// </summary>
        /// <param name="disposing">Define if disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing _control after disposing it makes a second Dispose call do nothing.
                if (_control != null)
                {
                    _control.Dispose();
                    _control = null;
                }
            }
        }
    }
}
