// Stand-in for the host platform: the texts of a library in the languages it is localized to.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualizationTextsLocalization
    {
        /// <summary>Loads the texts of the library.</summary>
        void Initialize(string stLibraryId);

        /// <summary>The text of the id in the language, or null with NotFound.</summary>
        string GetLocalizedText(string stTextId, string stLanguageId, out LocalizationResult result);
    }
}
