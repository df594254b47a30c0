// Stand-in for the host platform: the (empty) implementation of a POU in a language other than
// structured text; the host's language editors are not rebuilt, so it only names its language.
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.TextDocument;

namespace _3S.ElreVia.POUObject
{
    public class LanguageImplementationObject : EmbeddedText, IImplementationObject
    {
        public LanguageImplementationObject(string language)
        {
            Language = language;
        }

        public string Language { get; }
    }
}
