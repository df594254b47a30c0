using System;
using PELTELOR.ElreVia.VisualObject;
using Xunit;

namespace Tests.Parts
{
    /// <summary>The visualisation manager's generated code (032): its global lists and blocks, its internal mode.</summary>
    public class VisuManagerCodeTests
    {
        /// <summary>A manager below an application of a new primary project.</summary>
        private static VisualManagerObject CreateManager(int nProjectHandle)
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.RegisterAssembly(typeof(APEnvironment).Assembly);
            ((PELTELOR.ElreVia.Core.ProjectManager)APEnvironment.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(nProjectHandle, "Plant"), true);
            var om = new PELTELOR.ElreVia.Core.Objects.ObjectManager();
            Guid gdApp = Guid.NewGuid();
            om.AddObject(nProjectHandle, Guid.Empty, gdApp, new PELTELOR.ElreVia.ApplicationObject.ApplicationObject(), "Application");
            var vmo = new VisualManagerObject();
            om.AddObject(nProjectHandle, gdApp, Guid.NewGuid(), vmo, "Visualization Manager");
            return vmo;
        }

        /// <summary>
        /// The manager's language model holds the block whose global instance gives the visualisations their memory
        /// (of the size its settings say) and the key map list with the code of each standard key (for its web client).
        /// </summary>
        [Fact]
        public void TheManagersCodeHoldsTheMemoryBlockOfItsSizeAndTheKeyMap()
        {
            VisualManagerObject vmo = CreateManager(971);
            new PELTELOR.ElreVia.Core.Objects.ObjectManager().AddObject(971, vmo.MetaObject.ObjectGuid, Guid.NewGuid(), new WebVisualizationObject(), "WebVisualization");
            vmo._ViewSettings.MemoryBufferSize = 1000;

            string lm = vmo.GetLanguageModel();

            Assert.Contains("g_LinMemManInit : __VisuMemory_Init_VisualManager__vis;", lm);
            Assert.Contains("FUNCTION_BLOCK __VisuMemory_Init_VisualManager__vis", lm);
            Assert.Contains("abyMemory : ARRAY[0..999] OF BYTE;", lm);
            Assert.Contains("g_LinearMemMan.Init(ADR(abyMemory), SIZEOF(abyMemory));", lm);
            Assert.Contains("RETURN_KEY : DWORD := 13;", lm);
            Assert.Contains("TAB : DWORD := 9;", lm);
        }

        /// <summary>A manager with no client that needs its visualisations downloaded puts its application's visualisations in internal mode and gives no code.</summary>
        [Fact]
        public void AManagerInInternalModeGivesNoCode()
        {
            VisualManagerObject vmo = CreateManager(972);

            Assert.True(VisualModeUtilities.IsVisualizationUsedInInternalMode(vmo.MetaObject.ParentMetaObject));
            Assert.Equal(string.Empty, vmo.GetLanguageModel());
        }

        /// <summary>The initialisation callback block runs the manager's initialisation code when the application starts, not on an online change's copy.</summary>
        [Fact]
        public void TheInitialisationCallbackRunsTheCodeButNotOnACopy()
        {
            VisualManagerObject vmo = CreateManager(973);
            vmo.VisuInitializationCode = "iStart := 1;";

            string code = new PELTELOR.ElreVia.VisualObject.CodeGeneration.VisualizationStartupCallbackGenerator(vmo, null).GenerateCode();

            Assert.Contains("FUNCTION_BLOCK Visu__VisualManager__VisualizationInitialization_Callback", code);
            Assert.Contains("IF NOT bInCopyCode THEN\r\niStart := 1;\r\nEND_IF", code);
        }
    }
}
