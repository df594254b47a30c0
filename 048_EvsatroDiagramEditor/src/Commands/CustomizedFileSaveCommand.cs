/*
 * Keeps the standard Save command but also requires the license compatibility check to pass before
 * it can be enabled.
 */
#region

using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{b6f101e2-7187-4d1b-8fe5-8469b3fe86a3}")]
    public class CustomizedFileSaveCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalFileSaveCommandGuid =
            new Guid("{0e1415d3-e28c-46ec-93b1-10a1d470f9df}");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalFileSaveCommandGuid; }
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
