// Stand-in for the host platform: the generate-code command. It compiles the active application of the
// primary project through the language model manager (the stand-in generates no code beyond the compile).
using System;
using System.Drawing;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{2aca1cfd-c5b0-420f-904e-96ee3754d8f4}")]
    public class GenerateCodeCommand : IStandardCommand
    {
        public Guid Category => new Guid("{4ae9d01e-405b-477d-bca8-3a189b6c072a}");

        public string Name => "Generate Code";

        public string Description => "Generates the code of the active application";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => ActiveApplication != Guid.Empty;

        public string[] BatchCommand => new[] { "generatecode" };

        public string[] CreateBatchArguments() => new string[0];

        public void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("There is no active application to generate code for.");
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
