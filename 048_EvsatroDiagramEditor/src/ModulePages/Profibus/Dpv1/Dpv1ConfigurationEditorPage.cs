/*
 * Editor page wrapping a Dpv1ConfigurationControl. The constructor wires the control's Dirty event
 * to Save, so each edit is written at once. It also wires Disposed, which removes that link.
 * Reload and Save both give the control the device object fetched from the frame with modify
 * false. Dispose disposes the control, which in turn raises Disposed and unhooks the save handler.
 */
namespace Evsatro.DiagramEditor.ModulePages.Profibus.Dpv1
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceEditor;

    using Evsatro.Forms.ModulePages.Profibus;

    /// <summary>
    /// The module configuration editor page class.
    /// </summary>
    [TypeGuid("{B21F59B1-63C5-46F0-BF77-B9473FCE839D}")]
    public sealed class Dpv1ConfigurationEditorPage : IEditorPage, IEditorPageAppearance, IDisposable
    {
        /// <summary>
        /// The page creates and owns this control and disposes it in Dispose.
        /// </summary>
        private readonly Dpv1ConfigurationControl control;

        private readonly IDeviceEditorFrame deviceEditorFrame;

        /// <inheritdoc/>
        public Dpv1ConfigurationEditorPage(IDeviceEditorFrame deviceEditorFrame)
        {
            this.deviceEditorFrame = deviceEditorFrame;
            this.control = new Dpv1ConfigurationControl();
            // Each Dirty event saves straight away.
            this.control.Dirty += this.OnDirty;
            this.control.Disposed += this.OnControlDisposed;
        }

        #region IEditorPageAppearance Members

        /// <inheritdoc/>
        public string PageName
        {
            get
            {
                return "DPV1";
            }
        }

        /// <inheritdoc/>
        public Icon Icon
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region IEditorPage Members

        /// <inheritdoc/>
        public Control Control
        {
            get
            {
                return this.control;
            }
        }

        /// <inheritdoc/>
        public string PageIdentifier
        {
            get
            {
                return "Dpv1Configuration";
            }
        }
        #endregion

        #region IDisposable Members

        /// <inheritdoc/>
        public void Dispose()
        {
            // Disposing the control raises its Disposed event, which removes the Dirty
            // subscription.
            this.control.Dispose();
        }
        #endregion

        #region IEditorPage Members

        /// <inheritdoc/>
        public void Reload()
        {
            this.control.Reload(this.deviceEditorFrame.GetDeviceObject(false));
        }

        /// <inheritdoc/>
        public void Save()
        {
            // GetDeviceObject is called with false here, the same as in Reload.
            this.control.Save(this.deviceEditorFrame.GetDeviceObject(false));
        }
        #endregion

        private void OnDirty(object sender, EventArgs e)
        {
            this.Save();
        }

        private void OnControlDisposed(object sender, EventArgs e)
        {
            // After this, edits that still reach the disposed control no longer save.
            this.control.Dirty -= this.OnDirty;
        }
    }
}
