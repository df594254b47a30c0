// Stand-in for the host platform: finds identifier tokens in IEC text (the visual editor asks whether a property's
// text names a token).
namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    public interface ITokenBasedReplacer
    {
        /// <summary>Whether the text holds the token as a whole identifier (not as part of a longer one).</summary>
        bool ContainsTokenInString(string stText, string stToken);
    }
}
