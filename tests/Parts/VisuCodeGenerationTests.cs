using System;
using System.Linq;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using Xunit;

namespace Tests.Parts
{
    public class VisuCodeGenerationTests
    {
        /// <summary>
        /// The visualisation's block as the code generation starts from it: it implements the library's
        /// visualisation interface, takes the object's id where its description has none, and its methods
        /// keep the ids the description gives them from one generation to the next; the dialog's methods
        /// stand only in a dialog's block.
        /// </summary>
        [Fact]
        public void TheVisualisationBlockKeepsItsMethodIdsAndOnlyADialogHasTheDialogMethods()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var builder = new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelBuilder();
            var description = new GenericFbDescription();
            Guid objectGuid = Guid.NewGuid();

            FunctionBlock fb = FunctionBlockTemplates.CreateVisuFb(builder, "Visu_VISU_FB", description, objectGuid, objectGuid, MajorLanguageModelVersion.Version_1, false);
            FunctionBlock again = FunctionBlockTemplates.CreateVisuFb(builder, "Visu_VISU_FB", description, objectGuid, objectGuid, MajorLanguageModelVersion.Version_1, false);
            FunctionBlock dialog = FunctionBlockTemplates.CreateVisuDialogFb(builder, "Dlg_VISU_FB", new GenericFbDescription(), objectGuid, objectGuid, MajorLanguageModelVersion.Version_1);

            Assert.Equal(objectGuid, fb.LanguageModelGuid);
            Assert.Contains("IMPLEMENTS VisuElems.IVisualization", fb.DeclarationText);
            Assert.Equal("pClientData", fb.GetMethod("paint").InputVariables.Single().name);
            Assert.Equal(fb.GetMethod("Paint").LanguageModelGuid, again.GetMethod("Paint").LanguageModelGuid);
            Assert.Null(fb.GetMethod("SetResult"));
            Assert.NotNull(dialog.GetMethod("SetResult"));
        }
    }
}
