using System;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository;
using Xunit;

namespace Tests.Parts
{
    public class VisualElementsTests
    {
        /// <summary>
        /// The localized property names service, a system instance of the element plug-in, reads a
        /// name from the texts of its library in the program's language; a text the library lacks
        /// gives null.
        /// </summary>
        [Fact]
        public void LocalizedPropertiesGiveTheLibrarysTextInTheProgramsLanguage()
        {
            var names = CorePlatform.Get<LocalizedProperties>();
            string stLanguage = PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.EffectiveCulture.TwoLetterISOLanguageName;
            VisualizationTextsLocalization.AddText("TestVisuElems, 1.0.0.0 (Test)", "TextId_Color", stLanguage, "Colour of the frame");

            Assert.Equal("Colour of the frame", names.GetLocalizedName("TestVisuElems, 1.0.0.0 (Test)", "TextId_Color"));
            Assert.Null(names.GetLocalizedName("TestVisuElems, 1.0.0.0 (Test)", "TextId_Unknown"));
        }
    }
}
