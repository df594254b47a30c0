using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The visualisation manager's fonts per language.</summary>
    public interface ILanguageFontsConfiguration
    {
        IEnumerable<ISingleLanguageFont> Configuration { get; }

        void AddLanguage(ISingleLanguageFont font);
    }
}
