// Stand-in for the host platform: the localization helper of the active profile. It reads the texts the
// libraries hold (the table a library adds its texts to) for the library it was initialized with.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    [TypeGuid("{38ed1b50-984d-45e9-afd2-bafe6d421d21}")]
    public class VisualizationTextsLocalization : IVisualizationTextsLocalization2
    {
        private static readonly Dictionary<Tuple<string, string, string>, string> s_texts = new Dictionary<Tuple<string, string, string>, string>();

        private string _stLibraryId;

        /// <summary>Adds a library's text in one language (library ids without case, as the library manager has them).</summary>
        public static void AddText(string stLibraryId, string stTextId, string stLanguageId, string stText)
        {
            lock (s_texts)
                s_texts[Key(stLibraryId, stTextId, stLanguageId)] = stText;
        }

        public void Initialize(string stLibraryId)
        {
            _stLibraryId = stLibraryId ?? throw new ArgumentNullException(nameof(stLibraryId));
        }

        public string GetLocalizedText(string stTextId, string stLanguageId, out LocalizationResult result)
        {
            string stText;
            lock (s_texts)
                result = s_texts.TryGetValue(Key(_stLibraryId, stTextId, stLanguageId), out stText) ? LocalizationResult.Found : LocalizationResult.NotFound;
            return stText;
        }

        private static Tuple<string, string, string> Key(string stLibraryId, string stTextId, string stLanguageId)
        {
            return Tuple.Create(stLibraryId.ToLowerInvariant(), stTextId, stLanguageId);
        }
    }
}
