// Stand-in for the host platform: a text list used as an enumeration (its type), as an element's value holds it.
namespace PELTELOR.ElreVia.TextList
{
    public interface ITextListEnumerationInfo
    {
        /// <summary>The enumeration's type (its text list's name), or null.</summary>
        object Type { get; }

        /// <summary>Whether the enumeration is used as a plain enumeration (not through its texts).</summary>
        bool UseAsNormalEnum { get; set; }

        /// <summary>The name of the variable (or enumeration) the texts are chosen by.</summary>
        string Name { get; }
    }
}
