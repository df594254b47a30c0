/*
 * Overrides the import PLCopen XML command so that it is enabled whenever a primary project is
 * open, whatever the original command reports. Execution is forwarded to the original command
 * unchanged.
 */
using CodeBase.Customization;
using CodeObject;
using Evsatro.Devices;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("{1479e04f-acef-4f7e-8183-3e1e3d369527}")]
    public class CustomizedImportPLCopenXMLCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid => CodeBase.Guids.CommandGuids.ImportPLCopenXMLCommandGuid;

        public override bool GetEnabled(ICommand originalCommand)
        {
            // The original command's own Enabled state is never consulted.
            if (AP.Deps.Engine.Projects.PrimaryProject != null)
            {
                return true;
            }

            return false;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
