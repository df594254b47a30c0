// Stand-in for the host platform: what the host's online commands share: the Online menu, no
// arguments, the main menu only, and the active application of the primary project they work on.
using System;
using System.Drawing;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.OnlineCommands
{
    public abstract class OnlineCommand : IStandardCommand
    {
        public Guid Category => new Guid("{8DDBE3C7-2966-4ba9-A27B-7DB46265241D}");

        public abstract string Name { get; }

        public abstract string Description { get; }

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public abstract bool Enabled { get; }

        public abstract string[] BatchCommand { get; }

        public string[] CreateBatchArguments() => new string[0];

        public abstract void ExecuteBatch(string[] arguments);

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        protected static OnlineManager Online => ComponentManager.Singleton.GetSystemInstance<OnlineManager>();

        protected static Guid ActiveApplication => ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject?.ActiveApplication ?? Guid.Empty;
    }
}
