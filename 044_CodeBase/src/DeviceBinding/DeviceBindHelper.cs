using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.DeviceBinding
{
    public static class DeviceBindHelper
    {
        /// <summary>
        /// Returns the device the object is, or null.
        /// </summary>
        public static IDeviceObject GetDeviceObject(IMetaObject metaObject)
        {
            return metaObject?.Object as IDeviceObject;
        }
    }

    /// <summary>
    /// Hands the device of an editor to the adapter.
    /// </summary>
    public class DeviceEditorWrapper
    {
        public DeviceEditorWrapper(IEditor editor)
        {
            Editor = editor;
        }

        public IEditor Editor { get; }
    }
}
