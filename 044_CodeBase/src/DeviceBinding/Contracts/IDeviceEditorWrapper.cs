using _3S.ElreVia.DeviceObject;

namespace DeviceBinding
{
    /// <summary>Where a bound value sits: a parameter of a connector, optionally one of its sub elements.</summary>
    public class ParameterReference
    {
        public ParameterReference(int connectorId, long parameterId, string subElement = null)
        {
            ConnectorId = connectorId;
            ParameterId = parameterId;
            SubElement = subElement;
        }

        public int ConnectorId { get; }

        public long ParameterId { get; }

        public string SubElement { get; }

        /// <summary>The object of the device the parameter belongs to.</summary>
        public System.Guid ObjectGuid { get; set; }
    }

    /// <summary>Reads and writes the parameters of a device taken for modification, and saves it.</summary>
    public interface IDeviceEditorWrapper
    {
        IDeviceObject GetDeviceObject(bool writable);

        bool ContainsDataElement(ParameterReference reference);

        string GetParameterType(ParameterReference reference);

        string GetDataElementValue(ParameterReference reference);

        void SetDataElementValue(string value, ParameterReference reference);

        void Save(bool commit);
    }
}
