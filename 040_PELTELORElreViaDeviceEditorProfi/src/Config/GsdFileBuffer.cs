using System.Collections.Generic;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>
    /// The device description (GSD) data read during one check, by device; cleared before each
    /// compile so the check reads the current descriptions.
    /// </summary>
    class GsdFileBuffer
    {
        private readonly Dictionary<System.Guid, byte[]> _defaultUserPrmData = new Dictionary<System.Guid, byte[]>();

        internal bool TryGetDefaultUserPrmData(System.Guid deviceGuid, out byte[] data)
        {
            return _defaultUserPrmData.TryGetValue(deviceGuid, out data);
        }

        internal void SetDefaultUserPrmData(System.Guid deviceGuid, byte[] data)
        {
            _defaultUserPrmData[deviceGuid] = data;
        }

        internal void Clear()
        {
            _defaultUserPrmData.Clear();
        }
    }
}
