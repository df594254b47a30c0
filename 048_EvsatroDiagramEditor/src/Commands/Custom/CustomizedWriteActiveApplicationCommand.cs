/*
 * Overrides the write active application command, identified by the literal Guid below. Its batch
 * arguments come from WriterOrForceActiveApplicationHelper in write mode, and execution forwards
 * them to the original command.
 */
using CodeBase.Customization;
using Evsatro.Devices;
using Evsatro.DiagramEditor.Commands.Common;
using Evsatro.DiagramEditor.Commands.Custom.Helpers;
using Evsatro.Resources;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("{2f88cd34-061f-45bd-a05b-7f97d4607899}")]
    public class CustomizedWriteActiveApplicationCommand : BaseOveriddenCommand
    {
        public override string[] CreateBatchArguments(bool isInvokedByContextMenu, IStandardCommand originalCommand)
        {
            // Passing false selects the write wording for the confirmation prompt and for the
            // details form.
            return WriterOrForceActiveApplicationHelper.CreateBatchArguments(false, originalCommand);
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }

        public override Guid OriginalCommandGuid { get; } = new Guid("{975591c7-7bc5-46ee-9b49-2940d6c13003}");
    }
}
