using _3S.ElreVia.Core.Objects;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A class whose bound properties stand for the parameters of one device (see
    /// <see cref="DeviceAdapter"/>).
    /// </summary>
    public interface IDeviceBinding
    {
        /// <summary>
        /// Gets the object of the device the values were loaded from.
        /// </summary>
        IMetaObject MetaObject { get; }

        /// <summary>
        /// Ties the binding to the object of its device.
        /// </summary>
        void SetDeviceBinding(IMetaObject metaObject);
    }
}
