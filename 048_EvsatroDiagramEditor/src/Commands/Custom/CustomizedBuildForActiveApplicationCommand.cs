/*
 * Wraps the build command so that it is enabled only when the original build command is enabled
 * and CoDeSysDeviceHelper reports the primary project's CPU as compatible with the license.
 * Running it forwards the arguments to the original command unchanged.
 */
using CodeBase.Customization;
using Evsatro.Devices;
using Evsatro.DiagramEditor.Commands.Common;
using Evsatro.DiagramEditor.Commands.Custom.Helpers;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("{EB48487B-9C7A-49A8-8154-3F98812F5B76}")]
    internal class CustomizedBuildForActiveApplicationCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid => CodeBase.Guids.CommandGuids.BuildCommandGuid;

        public override bool GetEnabled(ICommand originalCommand)
        {
            var primPrj = AP.Deps.Engine.Projects.PrimaryProject;
            return originalCommand.Enabled && CoDeSysDeviceHelper.IsCpuCompatibleToLicense(primPrj);
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
