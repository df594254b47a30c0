using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using CodeBase.Gvl;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Wizard;
using static CodeBase.Guids.ObjectGuids;

namespace Evsatro.DiagramEditor.Wizard
{
    /// <summary>
    /// The project of a Nexto controller: the controller with its application, its bus and the
    /// hardware the wizard chose (CPU module, rack, power supply, modules), the task configuration,
    /// the common GVLs and the wizard's programs with their tasks.
    /// </summary>
    public partial class ProjectWizard
    {
        private static readonly string[] CommonGvls = { "Qualities", "ReqDiagnostics", "Disables" };

        private const string EmptyGvlCode = "VAR_GLOBAL\nEND_VAR";

        private void CreateNextoProject(IProject project, WizardOptions options)
        {
            _projectHandle = project.Handle;

            // The controller brings its application and its bus device, as its description says.
            IDeviceObject plcDevice = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(project.Handle, Guid.Empty, options.PlcIdentification, "Device");
            _applicationObjectGuid = project.ActiveApplication;
            _taskConfigObjectGuid = CreateObjectToApplication(TaskConfigurationFactoryGuid, "Task Configuration").MetaObject.ObjectGuid;

            IPSNode systemPous = CreateFolder(SystemPousFolderName);
            IPSNode userPous = CreateFolder(UserPousFolderName);
            IPSNode userGvls = CreateFolder(UserGvlsFolderName);

            foreach (string gvl in CommonGvls)
            {
                GvlHelper.CreateGvl(gvl, EmptyGvlCode, userGvls);
            }

            foreach (var program in options.Programs)
            {
                IPSNode folder = _systemPous.Contains(program.Key.ProgramName) ? systemPous : userPous;
                CreateProgram(program.Key, program.Value, null, options, folder);
            }

            IMetaObjectStub busStub = AP.NextoSystem.GetBusDeviceFrom(plcDevice.MetaObject.ProjectHandle.ToStub(plcDevice.MetaObject.ObjectGuid));
            if (busStub != null)
            {
                var hardware = new HardwareOptions
                {
                    IsClusterRedundancyEnable = options.IsClusterRedundancyEnable,
                    ProfibusNetworkCount = options.ProfibusNetworkCount,
                    RackDeviceBase = options.RackDeviceBase,
                    ExpansionCableType = options.ExpansionCableType,
                    IsPowerSupplyRedundancyEnabled = options.IsPowerSupplyRedundancyEnabled
                };
                hardware.SetNewModules(options.NewModules);
                new HardwareWizard().InstallHardware(busStub, hardware);
            }

            // With the CPU module in the project, its connector records the chosen profile and the
            // profile actions run, as the target wizard's profile action does.
            AP.Deps.RunReferencedScope.Execute(ObjectRef.ToObjectRef(plcDevice), services => services.GetService<TargetProfile.IUpdateTargetProfile>().Execute(options.ProjectProfile));
        }
    }
}
