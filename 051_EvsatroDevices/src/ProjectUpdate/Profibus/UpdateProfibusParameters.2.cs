/*
 * Applies parameter changes to Profibus devices through modify-and-save editor passes, making both
 * changes on connector 33. TryUpdate runs two independent checks. A device that is both an NX5X10
 * and in the DPV1 list is therefore modified and saved twice, once for each change.
 */
using CdsObjectsHelper.Editors;

using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

using CodeObject;
using CodeBase;

using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.ProjectUpdate.Profibus
{
    public static class UpdateProfibusParameters
    {
        public static void TryUpdate(IDeviceObject device)
        {
            if (device.DeviceIdentification.IsNX5X10())
            {
                AP.EditorHelper.TryModifyAndSaveDevice(device.ToObjectRef(), UpdateSlavePrmData);
            }

            if (IsProfibusHeadsWithDpv1(device.DeviceIdentification))
            {
                AP.EditorHelper.TryModifyAndSaveDevice(device.ToObjectRef(), UpdateSlaveParams);
            }
        }

        /// <summary>
        /// Decodes the user parameter data of parameter 327680 into bytes, sets the fourth byte
        /// (index 3) to 0x01 and writes the bytes back. The other bytes are unchanged, and the data
        /// must hold at least four bytes.
        /// </summary>
        private static void UpdateSlavePrmData(IEditorDevice editor)
        {
            var connDp = editor.GetObject().GetConnector(33); 
            var userPrmDataDataElment = editor.GetDataElement(connDp.ConnectorId, 327680L,"userPrmData/userParameter");
            var userPrmData = userPrmDataDataElment.Value.ConvertStringParamToByteArray();
            userPrmData[3] = 0x01;
            userPrmDataDataElment.Value = userPrmData.ConvertByteArrayToStringParam();
        }

        /// <summary>
        /// Writes the string "168" into the slFlag element of parameter 327682, whatever its
        /// earlier value was.
        /// </summary>
        private static void UpdateSlaveParams(IEditorDevice editor)
        {
            var connDp = editor.GetObject().GetConnector(33); 
            var slFlagDataElment = editor.GetDataElement(connDp.ConnectorId, 327682L, "slFlag");
            slFlagDataElment.Value = "168";
        }

        private static bool IsProfibusHeadsWithDpv1(IDeviceIdentification deviceIdentification)
        {
            return deviceIdentification.IsDevice(33, "0BAF 5064"
                                                                                        , "0BB0 5065"
                                                                                        , ProfibusHelper.NX5110DeviceId
                                                                                        , ProfibusHelper.NX5210DeviceId);
        }
    }
}
