// Stand-in for the host platform: the driver settings of a PLC device.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDriverInfo
    {
        IRequiredLib[] RequiredLibs { get; }
    }

    public interface IDriverInfo2 : IDriverInfo
    {
        /// <summary>The application the device's I/O is served by.</summary>
        System.Guid IoApplication { get; }
    }

    public interface IDriverInfo5 : IDriverInfo2
    {
    }

    /// <summary>A library the driver needs, with the function block instances it creates.</summary>
    public interface IRequiredLib
    {
        string LibName { get; }

        IFbInstance[] FbInstances { get; }
    }

    public interface IFbInstance
    {
        string FbName { get; }

        IFbInstanceVariable Instance { get; }
    }

    public interface IFbInstanceVariable
    {
        string Variable { get; }
    }

    public interface IDriverInfo8 : IDriverInfo5
    {
        bool EnableDiagnosis { get; set; }
    }
}
