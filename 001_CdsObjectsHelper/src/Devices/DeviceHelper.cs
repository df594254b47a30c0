/*
 * Creates device objects from installed descriptions and sets whether a project device is
 * disabled. The overloads taking plain values build an identification, or a module identification
 * when a module id is given, and all of them go through the one repository lookup. The disable
 * overload that takes a reference opens a device editor, sets the flag through the other overload
 * and saves.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Devices
{
    [TypeGuid("{b4a9905e-8f3f-496b-a7d7-b2f8eabf6302}")]
    internal class DeviceHelper : IDeviceHelper
    {
        public IDeviceObject CreateDevice(IDeviceIdentification deviceIdentification)
        {
            // Only a description of type DeviceDescription can become an object. When the
            // repository finds nothing, or finds something of another type, the method returns
            // null.
            var description = AP.Deps.DeviceRepository.GetDevice(deviceIdentification) as DeviceDescription;
            return description == null ? null : DeviceObject.FromDescription(description);
        }

        public IDeviceObject CreateDevice(int type, string id, string version)
        {
            return CreateDevice(new DeviceIdentification { Type = type, Id = id, Version = version });
        }

        public IDeviceObject CreateModule(int type, string id, string version, string moduleId)
        {
            return CreateDevice(new ModuleIdentification { Type = type, Id = id, Version = version, ModuleId = moduleId });
        }

        public void SetDisable(CodeObject.ObjectRef deviceRef, bool disable)
        {
            AP.Deps.EditorHelper.TryModifyAndSaveDevice(deviceRef, editor => SetDisable(editor, disable));
        }

        public void SetDisable(Editors.IEditorDevice editor, bool disable)
        {
            // GetObject(true) asks for the object in modifiable form; the change lasts only if the
            // editor is saved afterwards, which the reference overload does through
            // TryModifyAndSaveDevice.
            editor.GetObject(true).Disable = disable;
        }
    }
}
