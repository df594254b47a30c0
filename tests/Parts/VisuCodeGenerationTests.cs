using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;
using Xunit;

namespace Tests.Parts
{
    public class VisuCodeGenerationTests
    {
        /// <summary>
        /// The styles' named objects go into a qualified-only global list as constants: the list writes the
        /// attribute first, the constants in a VAR_GLOBAL CONSTANT section, and the extra declarations after them.
        /// </summary>
        [Fact]
        public void NamedStyleConstantsMakeAQualifiedOnlyConstantList()
        {
            var dh = new DeclarationHelper(true);
            var color = VarInfo.Create("g__VisuStyle__Named__Red", "DWORD", "16#FFFF0000");
            color.vartype = PELTELOR.ElreVia.Core.LanguageModel.Operator.VAR_GLOBAL_CONSTANT;
            color.constant = true;
            dh.QualifiedOnly = true;
            dh.AddVariables(new[] { color });
            dh.AdditionalDeclarations = "VAR_GLOBAL g__VisuStyle__Inst : INT; END_VAR";

            string text = dh.DeclarationText;

            Assert.StartsWith("{attribute 'qualified_only'}\r\nVAR_GLOBAL CONSTANT\r\n", text);
            Assert.Contains("g__VisuStyle__Named__Red : DWORD := 16#FFFF0000;", text);
            Assert.True(text.IndexOf("END_VAR") < text.IndexOf("g__VisuStyle__Inst"));
        }
    }
}
