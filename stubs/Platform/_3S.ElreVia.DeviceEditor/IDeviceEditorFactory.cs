// Stand-in for the host platform: creates the editor of a device; the host asks every registered
// factory how well it fits the device and takes the best one.
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditor
{
    public interface IDeviceEditorFactory
    {
        /// <summary>How well the factory fits the device; 0 or less means not at all.</summary>
        int GetMatch(IDeviceObject deviceObject);

        IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter);
    }
}
