using System;

namespace ImportExport.Attributes
{
    /// <summary>
    /// Marks a property of a binding whose value the export writes and the import reads back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ExportableAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a binding class whose devices are exported, under the name of the schema that tells
    /// them apart in an exported text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DeviceExportableAttribute : Attribute
    {
        public DeviceExportableAttribute(string exportImportSchemaId)
        {
            ExportImportSchemaId = exportImportSchemaId;
        }

        public string ExportImportSchemaId { get; }

        /// <summary>
        /// Marks a binding of a device on the controller's own bus (the controller's interfaces and
        /// parameters, the modules in its racks), as against one behind a fieldbus head.
        /// </summary>
        public DeviceExportableAttribute(string exportImportSchemaId, bool isLocalBusDevice)
            : this(exportImportSchemaId)
        {
            IsLocalBusDevice = isLocalBusDevice;
        }

        public bool IsLocalBusDevice { get; }

        /// <summary>
        /// The type of the extra data (an IDeviceExportableExtraData) exported beside the bound values.
        /// </summary>
        public Type ExtraDataType { get; set; }
    }
}
