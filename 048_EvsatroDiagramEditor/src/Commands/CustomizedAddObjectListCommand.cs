/*
 * Wraps the stock add-object list command. It disables the command for a redundant
 * task-configuration selection and asks for confirmation before adding to a task configuration.
 * Batch arguments and subcommands come straight from the original command.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.TaskConfig;
using CodeObject;
using static CodeBase.Guids.CommandGuids;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{1171C3EF-0023-40EC-B748-68149269B548}")]
    public class CustomizedAddObjectListCommand : BaseOveriddenCommand, ICustomizedListCommand
    {
        public override Guid OriginalCommandGuid => AddObjectListCommandGuid;

        public override bool GetEnabled(ICommand originalCommand)
        {
            // Enabled only when the original command is enabled and the selection is not both
            // redundant and a task configuration. For other nodes, redundancy does not matter.
            return ((!Evsatro.Devices.Configurations.Helpers.RedundancyHelper.IsRedundantFrom(Stubber.ToStub(SelectedSVNode)) || !IsTaskConfigSelected()) && originalCommand.Enabled);
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (IsTaskConfigSelected())
            {
                var result = AP.Deps.Engine.MessageService.Prompt(Evsatro.Resources.Strings.AddObjectListCommand_MultiTaskWarning,
                                            PromptChoice.YesNo,PromptResult.Yes);
                // Any result other than Yes stops here, and the original command does not run.
                if (!result.Equals(PromptResult.Yes))
                {
                    return;
                }
            }

            originalCommand.ExecuteBatch(arguments);
        }

        public string[] CreateBatchArguments(int index, bool invokedByContextMenu, IListCommand originalCommand)
        {
            return originalCommand.CreateBatchArguments(index);
        }

        public string[] GetSubcommands(IListCommand originalCommand)
        {
            return originalCommand.Subcommands;
        }

        private bool IsTaskConfigSelected()
        {
            // With no selection the type is null, and IsAssignableFrom returns false, so that case
            // counts as no task configuration.
            return typeof(ITaskConfigObject).IsAssignableFrom(SelectedSVNode?.ObjectType);
        }
    }
}
