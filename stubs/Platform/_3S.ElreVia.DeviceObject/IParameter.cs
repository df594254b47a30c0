// Stand-in for the host platform: a parameter of a device object and its I/O mapping.
namespace _3S.ElreVia.DeviceObject
{
    public interface IIoMapping
    {
        string IecAddress { get; }

        /// <summary>The variable mapped to the channel; empty if none.</summary>
        string Variable { get; set; }
    }

    /// <summary>A section (group) of parameters, inside its parent section.</summary>
    public interface IParameterSection
    {
        string Name { get; }

        IParameterSection Section { get; }
    }

    public interface IParameter : IDataElement
    {
        long Id { get; }

        bool Download { get; }

        ChannelType ChannelType { get; }

        IParameterSection Section { get; }

        AccessRight GetAccessRight(bool bOnline);

        string GetTypeString();
    }

    public interface IParameter2 : IParameter
    {
        DiagType DiagType { get; }
    }

    public interface IParameter6 : IParameter2
    {
        string IecType { get; }
    }

    public interface IParameter7 : IParameter6
    {
    }

    public interface IParameter10 : IParameter7
    {
        string ParamType { get; }
    }
}
