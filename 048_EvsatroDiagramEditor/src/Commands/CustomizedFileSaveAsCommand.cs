/*
 * Keeps the standard Save As command but also requires the license compatibility check to pass
 * before it can be enabled.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{4a30da54-ba79-45fa-87b3-9fce26158791}")]
    public class CustomizedFileSaveAsCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalFileSaveAsCommandGuid =
            new Guid("{6d0d9cc5-67a2-46fd-9d29-fdfa326321e5}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalFileSaveAsCommandGuid; }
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
