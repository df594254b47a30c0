// using CDS_DE.ProjectUpdate; (a namespace no part declares; nothing of it is used here)
using CdsObjectsHelper.Editors;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.ProjectUpdate.Profibus
{
    /// <summary>
    /// Edits stored Profibus connector parameters for matching devices during a project update.
    /// TryUpdate tests the device identification against two device sets. For each match it passes
    /// the device reference to the editor helper's modify-and-save call, with a callback that edits
    /// one data element on connector 33. UpdateSlavePrmData changes a single byte inside a
    /// parameter string, and UpdateSlaveParams overwrites a flag value.
    /// </summary>
    public static class UpdateProfibusParameters
    {
        public static void TryUpdate(IDeviceObject device)
        {
            if (ProfibusHelper.IsNX5X10(device.DeviceIdentification))
            {
                ObjectRef deviceRef = ObjectRef.ToObjectRef(device);
                AP.Deps.EditorHelper.TryModifyAndSaveDevice(deviceRef,
                    UpdateSlavePrmData);
            }

            // This test is independent of the first one, so a device that passes both is edited in
            // two separate modify-and-save passes.
            if (IsProfibusHeadsWithDpv1(device.DeviceIdentification))
            {
                ObjectRef deviceRef = ObjectRef.ToObjectRef(device);
                AP.Deps.EditorHelper.TryModifyAndSaveDevice(deviceRef,
                    UpdateSlaveParams);
            }
        }

        private static void UpdateSlavePrmData(IEditorDevice editor)
        {
            // The string value is turned into bytes, patched, and written back through the same
            // data element.
            IConnector connector = ParameterHelper.GetConnector(editor.GetObject(false), 33);
            IDataElement dataElement = editor.CreateEditorConnector(connector.ConnectorId)
                .GetDataElement(327680, "userPrmData/userParameter", true);

            byte[] data = ParameterHelper.ConvertStringParamToByteArray(dataElement.Value);

            
            // Only index 3 changes and every other byte keeps its value, so the stored value must
            // hold at least four bytes.
            data[3] = 0x01;
            dataElement.Value = ParameterHelper.ConvertByteArrayToStringParam(data);
        }

        private static void UpdateSlaveParams(IEditorDevice editor)
        {
            IConnector connector = ParameterHelper.GetConnector(editor.GetObject(false), 33);
            const int elementLen1 = 327682;
            // The flag is replaced whatever its current value is, so running the update again
            // leaves the same result.
            editor.CreateEditorConnector(connector.ConnectorId)
                .GetDataElement(elementLen1, "slFlag", true).Value = "168";
        }

        private static bool IsProfibusHeadsWithDpv1(IDeviceIdentification deviceIdentification)
        {
            return Devicer.IsDevice(deviceIdentification, 33,
                "0BAF 5064",
                "0BB0 5065",
                ProfibusHelper.NX5110DeviceId,
                ProfibusHelper.NX5210DeviceId);
        }
    }
}
