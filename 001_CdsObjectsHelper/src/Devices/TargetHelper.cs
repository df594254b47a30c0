/*
 * Reads and writes the EnableDiagnosis flag on the driver info of the PLC device that owns a given
 * object stub. Both paths first find that device through Finder.GetPlcDeviceFrom. Reading goes
 * directly through the device stub. Writing goes through
 * AP.Deps.EditorHelper.TryModifyAndSaveDevice, which hands an editor to the callback. Driver info
 * is used only when it implements IDriverInfo8.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeObject;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Editors;

namespace CdsObjectsHelper.Devices
{
    [TypeGuid("{8BCD60C2-597C-45AA-B4E9-4D870B410E29}")]
    public class TargetHelper : ITargetHelper
    {
        public bool GetEnableDiagnosisForDevices(IMetaObjectStub referenceStub)
        {
            Guard.IsNotNull(referenceStub, nameof(referenceStub));

            var deviceStub = Finder.GetPlcDeviceFrom(referenceStub);
            var driverInfo = GetDriverInfo(deviceStub);
            // Yields false when the device object or its IDriverInfo8 driver info cannot be
            // obtained.
            return driverInfo?.EnableDiagnosis ?? false;
        }

        public void SetEnableDiagnosisForDevices(IMetaObjectStub referenceStub, bool enable)
        {
            Guard.IsNotNull(referenceStub, nameof(referenceStub));
            var deviceStub = Finder.GetPlcDeviceFrom(referenceStub);
            AP.Deps.EditorHelper.TryModifyAndSaveDevice(deviceStub, editor =>
            {
                var driverInfo = GetDriverInfo(editor);
                // The read-only check comes first, so nothing is fetched writable or saved when
                // there is no driver info or the flag already matches.
                if (driverInfo == null || driverInfo.EnableDiagnosis == enable)
                    return;
                var writableDriverInfo = GetDriverInfo(editor, true);
                if (writableDriverInfo == null)
                    return;
                writableDriverInfo.EnableDiagnosis = enable;
                // Saves the editor once the writable driver info has been changed.
                editor.Save(true);
            });
        }

        private static IDriverInfo8 GetDriverInfo(IMetaObjectStub targetStub)
        {
            // Null when the stub's object is not IDeviceObject2 or its driver info is not
            // IDriverInfo8.
            return targetStub.To<IDeviceObject2>(false)?.DriverInfo as IDriverInfo8;
        }

        private static IDriverInfo8 GetDriverInfo(IEditorDevice editor, bool writable = false)
        {
            return editor.GetObject(writable) is IDeviceObject2 deviceObject
                ? deviceObject.DriverInfo as IDriverInfo8
                : null;
        }
    }
}
