using System;
using System.Linq;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using Xunit;

namespace Tests.Parts
{
    public class VisuObjectTests
    {
        /// <summary>
        /// A language model stored by an older version is converted by the injected converters whose
        /// version is above it: the visualisation's block gains their methods (whose ids the entries
        /// keep) and the model is written with the version the last converter reaches.
        /// </summary>
        [Fact]
        public void AStoredLanguageModelGainsTheMethodsOfTheConvertersAboveItsVersion()
        {
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            var ut = new ConversionUtility("<language-model><!--LanguageModelVersion=3--><pou id=\"" + Guid.NewGuid() + "\" name=\"MainVisu__vis\"><interface /><body /></pou></language-model>");
            var entries = new GeneratedLanguageModelEntriesData(true);
            entries.VisuFbDescription.FbName = "MainVisu__vis";
            ut.Prepare(entries);

            int version = 0;
            foreach (var converter in PELTELOR.ElreVia.VisualObject.APEnvironment.LanguageModelConverters.OrderBy(c => c.VersionAfterConversion))
            {
                version = Math.Max(version, converter.VersionAfterConversion);
                if (converter.HaveToConvert(ut.LanguageModelVersion))
                    converter.ConvertLanguageModel(ut);
            }
            string xml = PELTELOR.ElreVia.Utilities.XmlUtils.GetXmlAsString(ut.WriteXml(version));

            Assert.True(ut.ConversionDone);
            Assert.True(ut.HasMethod("MainVisu__vis", "GetName"));
            Assert.True(ut.HasMethod("MainVisu__vis", "ElementInfo"));
            Assert.False(ut.HasMethod("MainVisu__vis", "GetNamespace"));
            Assert.True(entries.VisuFbDescription.Methods.ContainsKey("GetName"));
            Assert.Contains("<!--LanguageModelVersion=5-->", xml);
        }
    }
}
