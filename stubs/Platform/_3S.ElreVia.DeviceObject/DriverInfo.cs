// Stand-in for the host platform: the driver settings of a PLC device, as they are set.
using System;

namespace _3S.ElreVia.DeviceObject
{
    public class DriverInfo : IDriverInfo13
    {
        public string BusCycleTask { get; set; } = string.Empty;

        public bool CanSetIoApplication => true;

        public Guid IoApplication { get; set; }

        public bool UpdateIOsInStop { get; set; }

        public StopResetBehaviour StopResetBehaviourSetting { get; set; }

        public string StopResetBehaviourUserProgram { get; set; } = string.Empty;

        public Guid BusCycleTaskGuid { get; set; }

        public bool PlcAlwaysMapping { get; set; }

        public bool CreateForceVariables { get; set; }

        public bool EnableDiagnosis { get; set; }

        public AlwaysMappingMode PlcAlwaysMappingMode { get; set; }

        public bool PlcCreateWarningsAsErros { get; set; }

        public DiagnosisCheckboxEnum DiagnosisCheckboxMode => DiagnosisCheckboxEnum.Enable;

        public IRequiredLib[] RequiredLibs { get; set; } = new IRequiredLib[0];
    }
}
