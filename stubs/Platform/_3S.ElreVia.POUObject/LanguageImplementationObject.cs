// Stand-in for the host platform: the (empty) implementation of a POU in a language other than
// structured text; the host's language editors are not rebuilt, so it only names its language.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.POUObject
{
    public class LanguageImplementationObject : IObject
    {
        public LanguageImplementationObject(string language)
        {
            Language = language;
        }

        public IMetaObject MetaObject { get; set; }

        public string Language { get; }
    }
}
