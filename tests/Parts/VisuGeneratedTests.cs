using PELTELOR.ElreVia.VisuGenerated.Visualisation.Placeholder;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// The runtime model builder's rewriting of the IEC expressions of visual elements.
    /// </summary>
    public class VisuGeneratedTests
    {
        /// <summary>
        /// A placeholder followed by an operator is replaced by the bracketed replacement; a member
        /// with the placeholder's name after a period stays.
        /// </summary>
        [Fact]
        public void APlaceholderIsReplacedInBracketsAndAMemberOfItsNameStays()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();

            string result = PlaceholderResolver.ReplacePlaceholder("pMotor + st.pMotor", "PMOTOR", "PLC_PRG.m1", false);

            Assert.Equal("(PLC_PRG.m1) + st.pMotor", result);
        }

        /// <summary>
        /// Every name that starts an identifier is qualified with the namespace, except the
        /// string functions of the ST library and the members after a period.
        /// </summary>
        [Fact]
        public void NamesAreQualifiedExceptLibraryFunctionsAndMembers()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();

            string result = NamespaceQualifier.Qualify("LEN(s) + a.b", null, "App.");

            Assert.Equal("LEN(App.s) + App.a.b", result);
        }
    }
}
