using _3S.ElreVia.Core.Objects;

namespace ImportExport.Attributes
{
    /// <summary>
    /// The extra data a device exports beside its binding's values (the type
    /// <see cref="DeviceExportableAttribute.ExtraDataType"/> names): named values read from and
    /// saved to the device.
    /// </summary>
    public interface IDeviceExportableExtraData
    {
        string[] Names { get; }

        string this[string name] { get; set; }

        void SetDeviceBinding(IMetaObject metaObject);

        void Save(bool commit);
    }
}
