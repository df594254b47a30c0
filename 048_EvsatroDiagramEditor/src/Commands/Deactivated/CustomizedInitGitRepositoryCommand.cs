/*
 * Controls when the init Git repository command is enabled; visibility and execution are left to
 * the original command.
 */
using System;

using Evsatro.Devices;
using Evsatro.Utilities;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

using CodeObject;

// ReSharper disable once CheckNamespace
namespace Evsatro.DiagramEditor.Commands.Deactivated
{
    [TypeGuid("{20E1FE46-FEE7-4982-89A7-1B5E4418CE0E}")]
    public class CustomizedInitGitRepositoryCommand : BaseOveriddenCommand
    {
        private static readonly Guid CustomizedInitGitRepositoryGuid = new Guid("{a55d30c5-ad5b-4f85-9d16-69e0082294d3}");

        public override Guid OriginalCommandGuid
        {
            get { return CustomizedInitGitRepositoryGuid; }
        }

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return originalCommand.IsVisible(isContextMenu);
        }

        /// <summary>
        /// With EnableMenuGitInitRepository on, the original command's Enabled value decides. With
        /// it off, the original command must also be enabled, and either there is no active
        /// application or NonNextoDeviceHelper.HasNonNextoPlcDevice is true for it. Otherwise the
        /// command stays disabled.
        /// </summary>
        public override bool GetEnabled(ICommand originalCommand)
        {
            if (ConfigurationOptions.EnableMenuGitInitRepository.Value)
            {
                return originalCommand.Enabled;
            }

            var activeApplication = Finder.GetActiveApplication(AP.PrimaryProject);
            return
                (activeApplication == null || NonNextoDeviceHelper.HasNonNextoPlcDevice(activeApplication))
                && originalCommand.Enabled;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
