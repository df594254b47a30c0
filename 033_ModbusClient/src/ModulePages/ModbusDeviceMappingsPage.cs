/*
 * Adapts a ModbusDeviceMappingsControl to the device editor's page interface. The constructor
 * builds the control, and the page then forwards loading, saving, online mode, standard commands
 * and selection to it. Name, identifier, icon and the online-mode flag are reported as fixed
 * values. Marking does nothing and no selection is reported back. Disposing the page disposes the
 * control and drops the reference to it.
 */
namespace Modbus.Client.ModulePages
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using CodeBaseUI.DeviceEditor;
    using global::Modbus.Client;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.DeviceEditor;

    /// <summary>
    /// The attribute gives this page type a fixed GUID.
    /// </summary>
    [TypeGuidAttribute("{488ce3bd-0fbe-4778-b590-8281316cee5c}")]
    public class ModbusDeviceMappingsPage : ICodeBaseEditorPage
    {
        /// <summary>
        /// Owned by the page: created in the constructor and disposed in Dispose, after which it is
        /// null.
        /// </summary>
        private ModbusDeviceMappingsControl _control;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusDeviceMappingsPage(IDeviceEditorFrame deviceEditorFrame, bool isBusCoupler = false, bool isControllerClient = false)
        {
            // isBusCoupler is passed as the control's isNX5100IOModule and isControllerClient as
            // its isNX5100. The first therefore decides the grid's last two Setup flags, and the
            // second removes the NX1001, NX2001, NX6000 and NX6100 mapping bindings.
            this._control = new ModbusDeviceMappingsControl(deviceEditorFrame, isBusCoupler, isControllerClient);
        }

        public Control Control
        {
            get { return this._control; }
        }

        public Icon Icon
        {
            // No icon is supplied for this page.
            get { return null; }
        }

        public string PageName
        {
            get { return Strings.ModbusClientDeviceMappings_PageName; }
        }

        public string PageIdentifier
        {
            // Fixed identifier string, the same whether the device is a client or a master.
            get { return "ModbusDeviceMappings"; }
        }

        public IList<Control> OnlineModeExcludeList
        {
            get { return this._control.OnlineModeExcludeList; }
        }

        public bool IsOnline
        {
            // Write-only; each assignment is passed straight to the control's online-mode manager.
            set { this._control.UpdateOnlineMode(value); }
        }

        [Obsolete("This property is not more used by IEditorPageAppearance3 and it always returns FALSE.")]
        public bool HasOnlineMode
        {
            get { return false; }
        }

        public void Reload()
        {
            this._control.Reload();
        }

        public void Save()
        {
            this._control.Save();
        }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return this._control.CanExecuteStandardCommand(commandGuid);
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
            this._control.ExecuteStandardCommand(commandGuid);
        }

        /// <summary>
        /// Marking is a no-op: the position, length and tag are ignored.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        /// <summary>
        /// Forwarded to the grid through the control; nothing about the result is reported back to
        /// the caller.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void Select(long nPosition, int nLength)
        {
            this._control.SelectPosition(nPosition, nLength);
        }

        /// <summary>
        /// A no-op, matching Mark, so there is never anything to unmark.
        /// </summary>
        public void UnmarkAll(object tag)
        {
        }

        /// <summary>
        /// Always reports no selection, as position -1, offset 0 and length 0, whatever rows the
        /// grid actually has selected.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public void GetSelection(out long lPosition, out short sOffset, out int nLength)
        {
            lPosition = -1;
            sOffset = 0;
            nLength = 0;
        }

        /// <summary>
        /// Answered by the control's grid, the same check the control's SelectPosition relies on.
        /// </summary>
        public bool CanSelect(long position, int length)
        {
            return this._control.CanSelectPosition(position, length);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Setting _control to null makes a second Dispose call do nothing; members that forward to
        /// the control must not be used after disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && (this._control != null))
            {
                this._control.Dispose();
                this._control = null;
            }
        }
    }
}
