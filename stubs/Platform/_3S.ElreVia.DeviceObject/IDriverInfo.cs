// Stand-in for the host platform: the driver settings of a PLC device (versions of the interface
// as the parts call them).
using System;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDriverInfo
    {
        string BusCycleTask { get; set; }

        IRequiredLib[] RequiredLibs { get; }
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

    public interface IDriverInfo2 : IDriverInfo
    {
        bool CanSetIoApplication { get; }

        Guid IoApplication { get; set; }
    }

    public interface IDriverInfo4 : IDriverInfo2
    {
        bool UpdateIOsInStop { get; set; }

        StopResetBehaviour StopResetBehaviourSetting { get; set; }

        string StopResetBehaviourUserProgram { get; set; }
    }

    public interface IDriverInfo5 : IDriverInfo4
    {
        Guid BusCycleTaskGuid { get; set; }
    }

    public interface IDriverInfo6 : IDriverInfo5
    {
        bool PlcAlwaysMapping { get; set; }
    }

    public interface IDriverInfo7 : IDriverInfo6
    {
        bool CreateForceVariables { get; set; }
    }

    public interface IDriverInfo8 : IDriverInfo7
    {
        bool EnableDiagnosis { get; set; }
    }

    public interface IDriverInfo11 : IDriverInfo8
    {
        AlwaysMappingMode PlcAlwaysMappingMode { get; set; }
    }

    public interface IDriverInfo12 : IDriverInfo11
    {
        bool PlcCreateWarningsAsErros { get; set; }
    }

    public interface IDriverInfo13 : IDriverInfo12
    {
        DiagnosisCheckboxEnum DiagnosisCheckboxMode { get; }
    }
}
