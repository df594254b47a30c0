using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

namespace CdsObjectsHelper.Devices
{
    /// <summary>
    /// System instance with the device look-ups that the product's plug-ins share: it makes device
    /// objects from the installed device descriptions.
    /// </summary>
    public interface IDeviceHelper
    {
        /// <summary>A new device of the description installed for the identification; null if none is.</summary>
        IDeviceObject CreateDevice(IDeviceIdentification deviceIdentification);

        IDeviceObject CreateDevice(int type, string id, string version);

        /// <summary>A new module of the device and module id.</summary>
        IDeviceObject CreateModule(int type, string id, string version, string moduleId);

        /// <summary>Disables (or enables) the device and saves it.</summary>
        void SetDisable(CodeObject.ObjectRef deviceRef, bool disable);

        /// <summary>Disables (or enables) the device the editor has open for modifying.</summary>
        void SetDisable(Editors.IEditorDevice editor, bool disable);
    }
}
