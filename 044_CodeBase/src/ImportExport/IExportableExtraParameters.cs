using System;
using _3S.ElreVia.Core.Objects;

namespace ImportExport
{
    /// <summary>
    /// Named device parameters exported beside a binding's values (a module's extra data, see
    /// <see cref="Attributes.IDeviceExportableExtraData"/>), each bound to a parameter of the device.
    /// </summary>
    public interface IExportableExtraParameters
    {
        string[] Names { get; }

        string this[string name] { get; set; }

        void AddParameter(string name, Type type, int connectorId, long parameterId);

        void SetDeviceBinding(IMetaObject metaObject);

        void Save(bool commit);
    }
}
