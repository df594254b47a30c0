// Stand-in for the host platform: the clean-all command. It discards what the builds of the primary
// project left: the compile messages.
using System;
using System.Drawing;
using System.Linq;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{3f2b7c19-6a4e-4d0b-9c85-1e7a2d4b6f30}")]
    public class CleanAllCommand : IStandardCommand
    {
        public Guid Category => new Guid("{4ae9d01e-405b-477d-bca8-3a189b6c072a}");

        public string Name => "Clean All";

        public string Description => "Discards the build results of every application";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject != null;

        public string[] BatchCommand => new[] { "clean", "all" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("There is no project to clean.");
            }
            var storage = ComponentManager.Singleton.GetSystemInstance<Messages.IMessageStorage>();
            storage.ClearMessages(ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<Messages.CompileMessageCategory>().First());
        }

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
    }
}
