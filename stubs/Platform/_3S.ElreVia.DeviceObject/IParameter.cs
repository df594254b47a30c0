// Stand-in for the host platform: a parameter of a device object and its I/O mapping.
namespace _3S.ElreVia.DeviceObject
{
    public interface IIoMapping
    {
        string IecAddress { get; set; }

        bool AutomaticIecAddress { get; set; }

        /// <summary>The variable mapped to the channel; empty if none.</summary>
        string Variable { get; set; }

        IVariableMappingCollection VariableMappings { get; }
    }

    /// <summary>The IEC variables an I/O channel is mapped to.</summary>
    public interface IVariableMappingCollection : System.Collections.IEnumerable
    {
        int Count { get; }

        IVariableMapping this[int nIndex] { get; }

        IVariableMapping AddMapping(string stVariable, bool bCreateVariable);

        void RemoveAt(int nIndex);
    }

    public interface IVariableMapping
    {
        string Variable { get; set; }

        bool CreateVariable { get; set; }
    }

    public interface IVariableMapping2 : IVariableMapping
    {
    }

    public interface IParameter : IDataElement
    {
        long Id { get; }

        ChannelType ChannelType { get; }

        bool Download { get; }

        IParameterSection Section { get; }
    }

    public interface IParameter2 : IParameter
    {
        DiagType DiagType { get; }
    }

    public interface IParameter3 : IParameter2
    {
    }

    public interface IParameter4 : IParameter3
    {
        void SetDownload(bool bDownload);

    }

    public interface IParameter5 : IParameter4
    {
    }

    public interface IParameter6 : IParameter5
    {
        string IecType { get; }
    }

    public interface IParameter7 : IParameter6
    {
    }

    public interface IParameter16 : IParameter7
    {
        /// <summary>Text the device's driver keeps with the parameter.</summary>
        string DriverSpecific { get; set; }
    }

    public interface IParameter8 : IParameter7
    {
        /// <summary>The connector the parameter belongs to.</summary>
        IConnector GetAssociatedConnector { get; }

        /// <summary>The device object of the connector the parameter belongs to.</summary>
        IDeviceObject GetAssociatedDeviceObject { get; }

        void SetAccessRight(bool bOnline, AccessRight access);
    }

    public interface IParameter9 : IParameter8
    {
    }

    public interface IParameter10 : IParameter9
    {
        string ParamType { get; }

        bool AlwaysMapping { get; set; }

        void SetName(IStringRef name);
    }

    public interface IParameter12 : IParameter10
    {
    }

    public interface IParameter15 : IParameter10
    {
        /// <summary>Whether the channel is updated even when no variable is mapped to it.</summary>
        bool AlwaysMapping { get; set; }
    }
}
