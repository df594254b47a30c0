/*
 * Keeps the standard save-and-send-archive command but also requires the license compatibility
 * check to pass before it can be enabled.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{54219bff-51fc-4e68-98ff-3f9fdb4c3a56}")]
    public class CustomizedSaveSendArchiveCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalSaveSendArchiveCommandGuid =
            new Guid("{8184767e-1ae4-4071-a04d-a7e9d5a678f1}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalSaveSendArchiveCommandGuid; }
        }

        public override bool GetEnabled(ICommand originalCommand)
        {
            // The && short-circuits, so the license check runs only when the original command is
            // already enabled.
            return originalCommand.Enabled && CoDeSysDeviceHelper.IsCpuCompatibleToLicense();
        }

        /// <summary>
        /// Execution is passed through unchanged, so only the enabled state differs from the
        /// original.
        /// </summary>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
