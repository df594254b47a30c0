/*
 * Shows one checkbox that mirrors a status read from a device through ProfibusHelper. Reload sets
 * the checkbox inside an isReloading guard, and a checkbox change raises Dirty. Save writes to the
 * device only when the checkbox differs from the status it reads back. The write goes through an
 * editor transaction that rewrites the first byte of a connector's parameter string.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Editors;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Forms.ModulePages.Profibus
{
    public partial class Dpv1ConfigurationControl : UserControl
    {
        /// <summary>
        /// Set only while Reload runs, so a Save started from a Dirty handler during that time
        /// returns without writing.
        /// </summary>
        private bool isReloading;

        public event EventHandler Dirty;

        public Dpv1ConfigurationControl()
        {
            InitializeComponent();

            // OnChanged has no reload guard, so Dirty is also raised when Reload changes the
            // checkbox.
            cbEnableDpv1.CheckedChanged += OnChanged;
        }

        public void Reload(IDeviceObject device)
        {
            try
            {
                isReloading = true;

                cbEnableDpv1.Checked = ProfibusHelper.GetProfibusDpv1Status(device);
            }
            finally
            {
                isReloading = false;
            }
        }

        public void Save(IDeviceObject device)
        {
            if (isReloading)
            {
                return;
            }

            // Comparing with the stored status skips the editor transaction when nothing changed.
            if (cbEnableDpv1.Checked != ProfibusHelper.GetProfibusDpv1Status(device))
            {
                SetDpv1Status(device, cbEnableDpv1.Checked);
            }
        }

        private void SetDpv1Status(IDeviceObject device, bool enable)
        {
            AP.Deps.EditorHelper.TryModifyAndSaveDevice(ObjectRef.ToObjectRef(device.ToStub()), editor =>
            {
                var connector = ParameterHelper.GetConnector(device, 33);
                var path = string.Join("/", "userPrmData", "userParameter");

                var dataElement = editor.CreateEditorConnector(connector.ConnectorId).GetDataElement(327680L, path, true);
                var paramBytes = ParameterHelper.ConvertStringParamToByteArray(dataElement.Value);

                // 192 sets the top two bits and 63 clears them; a first byte of 0x05 becomes 0xC5
                // when enabling, and 0xC5 becomes 0x05 when disabling.
                var enableByte = enable ? paramBytes[0] | 192 : paramBytes[0] & 63;
                paramBytes[0] = (byte)enableByte;

                var param = ParameterHelper.ConvertByteArrayToStringParam(paramBytes);

                dataElement.Value = param;
            });
        }

        private void OnChanged(object sender, EventArgs e)
        {
            Dirty?.Invoke(this, EventArgs.Empty);
        }
    }
}
