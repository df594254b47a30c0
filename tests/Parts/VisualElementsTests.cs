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

        /// <summary>
        /// The font property's editor stores a font as the list the configuration holds (name, size,
        /// style flags, a zero byte, the ARGB color as uint) and reads the font back from it.
        /// </summary>
        [Fact]
        public void FontPropertyIsStoredAsListAndReadBack()
        {
            var font = new FontDescription("Arial", 12, System.Drawing.FontStyle.Bold, System.Drawing.Color.Red, PELTELOR.ElreVia.VisualPaintCommands.FontStyleFlags.FS_NORMAL);

            var list = FontArrayListHelper.CreateArrayListFont(font);
            var back = FontArrayListHelper.CreateFontDescription(list);

            Assert.Equal(new object[] { "Arial", 12f, (uint)PELTELOR.ElreVia.VisualPaintCommands.FontStyleFlags.FS_BOLD, (byte)0, 0xFFFF0000u }, list.ToArray());
            Assert.Equal(("Arial", 12f, System.Drawing.FontStyle.Bold), (back.Name, back.Size, back.Style));
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), ((System.Drawing.Color)back.Color).ToArgb());
        }
    }
}
