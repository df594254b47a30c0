// Stand-in for the host platform: the build command. It compiles the active application of the
// primary project through the language model manager.
using System;
using System.Drawing;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{6a1969c7-7dcf-4154-8d2b-0b0400a8a9d6}")]
    public class BuildCommand : IStandardCommand
    {
        public static readonly Guid Guid = new Guid("{6a1969c7-7dcf-4154-8d2b-0b0400a8a9d6}");

        public Guid Category => new Guid("{4ae9d01e-405b-477d-bca8-3a189b6c072a}");

        public virtual string Name => "Build";

        public virtual string Description => "Compiles the active application";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => ActiveApplication != Guid.Empty;

        public virtual string[] BatchCommand => new[] { "build" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("There is no active application to build.");
            }
            ComponentManager.Singleton.GetSystemInstance<LanguageModelManager>().Compile(ActiveApplication);
        }

        public bool IsVisible(bool bContextMenu) => !bContextMenu;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        private static Guid ActiveApplication => ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject?.ActiveApplication ?? Guid.Empty;
    }
}
