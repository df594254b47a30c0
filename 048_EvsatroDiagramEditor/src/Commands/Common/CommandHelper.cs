/*
 * Decides whether an online command may run on the active application, given how that
 * application's PLC is made redundant. CanExecuteCommand allows every command when there is no
 * target device or no redundancy. Otherwise it hands the command to the cluster check or the CPU
 * redundancy check. Both checks call GetCpusRedundancyStates and then read CpuRedStates from the
 * same CommunicationServices instance, in that order. When CpuRedStates is null, every restriction
 * is skipped and the command is allowed.
 */
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.Communication;
using Evsatro.Resources;

using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;

using CodeBase;
using CodeBase.Extensions;
using CodeBase.Guids;

using CodeObject;

namespace Evsatro.DiagramEditor.Commands.Common
{
    /// <summary>
    /// Has a set of commons method to work with commands in the system
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        /// Checks if can execute command for the current reduntant configuration
        /// </summary>
        /// <param name="command"><see cref="CommandsEnum"/>></param>
        /// <returns><c>true</c> if can execut the command; <c>false</c>, otherwise</returns>
        public static bool CanExecuteCommand(CommandsEnum command)
        {
            // The same meta object feeds the target-device lookup, the redundancy lookup and the
            // cluster check, so all three look at the active application of the primary project.
            var metaObject = Finder.GetActiveApplication(AP.Deps.Engine.Projects.PrimaryProject);
            // With no target device there is no redundancy to respect, so any command is allowed.
            if (AP.NextoSystem.GetTargetDeviceFrom(metaObject) == null)
            {
                return true;
            }

            var redundancyConfiguration = RedundancyHelper.GetRedundancyInfoFrom(metaObject);
            // A redundancy value other than the two handled cases falls to the default and allows
            // the command.
            switch (redundancyConfiguration)
            {
                case CodeBase.Enuns.RedundancyInfoEnum.ClusterRedundancy:
                    {
                        return VerifyCommandForClusterRedundantProject(metaObject, command);
                    }
                case CodeBase.Enuns.RedundancyInfoEnum.NxosRedundancy:
                    {
                        return VerifyCommandForCpuRedundantProject( command);
                    }
                case CodeBase.Enuns.RedundancyInfoEnum.NoRedundancy:
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Only the stop command, the three reset commands and the enable, new and toggle
        /// breakpoint commands are restricted here; any other command returns true.
        /// </summary>
        private static bool VerifyCommandForClusterRedundantProject(IMetaObjectStub referenceStub,
            CommandsEnum command)
        {
            // Called before CpuRedStates is read on the next line; its return value is not used.
            CommunicationServices.Instance.GetCpusRedundancyStates();

            var cpusRedStates = CommunicationServices.Instance.CpuRedStates;

            // Both local functions capture cpusRedStates, so they work on the one value read
            // above.
            bool CheckHalfClusterRedundancyRestrictions()
            {
                // Only an Active asked CPU needs confirmation; in any other state, or with no
                // states at all, the command goes on without a prompt.
                if (cpusRedStates != null && cpusRedStates.AskedCpuState == RedundantState.Active)
                {
                    var cpuDeviceObject = AP.NextoSystem.GetCpuDeviceFrom(referenceStub).To<IDeviceObject>();
                    var cpuDevice = (Devices.DeviceData.DevicesBase.ICpuDevice)Evsatro.Devices.DeviceData.Configuration
                        .FindDevice(cpuDeviceObject.MetaObject);

                    var connector = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnector(
                        cpuDeviceObject, cpuDevice.CPUConnectorModuleType);

                    // Reads the boolean parameter with the shown id from the CPU connector,
                    // passing true as the last argument; the result chooses which of the two OEM
                    // stop messages is shown.
                    var modularDevice = (bool)AP.Deps.ParameterHelper.GetBoolValue(
                        connector,
                        2147484932L,
                        true);

                    var message = modularDevice
                        ? CodeBase.Customization.Oem.GetString("CustomizedStop_ActivePlc_WithoutRedundancyPanel")
                        : CodeBase.Customization.Oem.GetString("CustomizedStop_ActivePlc_WithRedundancyPanel");

                    // Any answer other than OK, Cancel included, blocks the command.
                    if (AP.Deps.Engine.MessageService.Prompt(message, PromptChoice.OKCancel,
                        PromptResult.OK) != PromptResult.OK)
                    {
                        return false;
                    }
                }
                return true;
            }

            bool CheckHalfClusterRedundancyRestrictionsForBreakpoints()
            {
                // Breakpoints are refused with an error and no prompt only when the asked CPU is
                // Active and the remote one is Standby; for example, Active with a remote that is
                // also Active still passes.
                if (cpusRedStates != null && cpusRedStates.AskedCpuState == RedundantState.Active &&
                        cpusRedStates.RemoteCpuState == RedundantState.Standby)
                {
                    AP.Deps.Engine.MessageService.Error(StringsLocal.CommandHelper_BreakpointCanceled);
                    return false;
                }

                return true;
            }

            switch (command)
            {
                case CommandsEnum.ResetWarmActiveApplication:
                case CommandsEnum.ResetOriginActiveApplication:
                case CommandsEnum.ResetColdActiveApplication:
                case CommandsEnum.StopActiveApplication:
                    {
                        return CheckHalfClusterRedundancyRestrictions();
                    }
                case CommandsEnum.EnableBreakpoint:
                case CommandsEnum.NewBreakpoint:
                case CommandsEnum.ToggleBreakpoint:
                    {
                        return CheckHalfClusterRedundancyRestrictionsForBreakpoints();
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Maps each command to the primary-connection check, the secondary-connection check or
        /// both; commands not listed are allowed.
        /// </summary>
        private static bool VerifyCommandForCpuRedundantProject(CommandsEnum command)
        {
            
            CommunicationServices.Instance.GetCpusRedundancyStates();
            var cpusRedStates = CommunicationServices.Instance.CpuRedStates;

            bool CheckRedundantStatesRestrictions(
                bool checkPrimaryCpuConnectionCase,
                bool checkSecondaryCpuConnectionCase)
            {
                // Primary case: connected to the Active CPU while the other CPU is Standby.
                if (checkPrimaryCpuConnectionCase && cpusRedStates != null &&
                    cpusRedStates.AskedCpuState == RedundantState.Active &&
                    cpusRedStates.RemoteCpuState == RedundantState.Standby)
                {
                    AP.Deps.Engine.MessageService.Warning(Evsatro.Resources.Strings.CommandHelper_CannotExecuteCommandPrimaryCpu);
                    return false;
                }

                // Secondary case: connected to a CPU that is not Active while the other CPU is
                // Active, for example asked Standby and remote Active.
                if (checkSecondaryCpuConnectionCase && cpusRedStates != null &&
                    cpusRedStates.AskedCpuState != RedundantState.Active &&
                    cpusRedStates.RemoteCpuState == RedundantState.Active)
                {
                    AP.Deps.Engine.MessageService.Warning(Evsatro.Resources.Strings.CommandHelper_CannotExecuteCommandSecondaryCpu);
                    return false;
                }

                return true;
            }
            
            switch (command)
            {
                case CommandsEnum.DownloadActiveApplication:
                case CommandsEnum.StopActiveApplication:
                case CommandsEnum.NewBreakpoint:
                case CommandsEnum.ToggleBreakpoint:
                    {
                        // Download, stop and breakpoint creation or toggling are blocked from
                        // either side.
                        return CheckRedundantStatesRestrictions(true, true);
                    }
                case CommandsEnum.ResetWarmActiveApplication:
                case CommandsEnum.ResetOriginActiveApplication:
                case CommandsEnum.ResetColdActiveApplication:
                    {
                        // Resets are blocked only when connected to the Active CPU with a Standby
                        // partner.
                        return CheckRedundantStatesRestrictions(true, false);
                    }
                case CommandsEnum.SourceDownload:
                case CommandsEnum.OnlineChangeActiveApplication:
                case CommandsEnum.StartActiveApplication:
                    {
                        // Source download, online change and start are blocked only when connected
                        // to a non-Active CPU while the remote CPU is Active.
                        return CheckRedundantStatesRestrictions(false, true);
                    }
                default:
                    {
                        return true;
                    }
            }
        }
    }
}
