using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The stored fonts per language of a visualisation manager, in the order they were added.</summary>
    [StorageVersion("3.5.5.0")]
    public class LanguageFontsConfiguration : GenericObject2, ILanguageFontsConfiguration
    {
        [DefaultSerialization("Configuration"), StorageVersion("3.5.5.0"), DefaultDuplication(DuplicationMethod.Deep)]
        private List<ISingleLanguageFont> _configuration = new List<ISingleLanguageFont>();

        public IEnumerable<ISingleLanguageFont> Configuration
        {
            get { return _configuration; }
        }

        public void AddLanguage(ISingleLanguageFont font)
        {
            _configuration.Add(font);
        }
    }
}
