/*
 * Gates the host's generate-system-file command on the ShowMenuBuildGenerateSystemFile
 * configuration option. The item is visible and enabled only when the original command is and the
 * option is true. Batch execution is passed straight through without checking the option.
 */
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// Shows the system file generation menu only when it is enabled in the configuration options
    /// </summary>
    [TypeGuid("{a10d508b-c7b2-40cd-8e4a-b966b44f8f3d}")]
    public class CustomizedGenerateExtLibM4 : BaseOveriddenCommand
    {
        private static readonly Guid OriginalGenerateRuntimeCommandGuid = new Guid("{5ec8443b-9818-42dd-a488-c56ceaa16835}");
        public override Guid OriginalCommandGuid => OriginalGenerateRuntimeCommandGuid;

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // The option is read on every query, so a change takes effect the next time menus are
            // evaluated.
            return originalCommand.IsVisible(isContextMenu) && ConfigurationOptions.ShowMenuBuildGenerateSystemFile.Value;
        }

        public override bool GetEnabled(ICommand originalCommand)
        {
            return originalCommand.Enabled && ConfigurationOptions.ShowMenuBuildGenerateSystemFile.Value;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
