// Stand-in for the host platform: the token finder the plug-ins are handed by its guid. A token is an identifier
// of the text: letters, digits and underscores, with no such character right before or after it.
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    [TypeGuid("{5ad43649-7a58-4136-9d10-e30374e5b9c5}")]
    public class TokenBasedReplacer : ITokenBasedReplacer
    {
        public bool ContainsTokenInString(string stText, string stToken)
        {
            if (string.IsNullOrEmpty(stText) || string.IsNullOrEmpty(stToken))
                return false;
            for (int nIndex = stText.IndexOf(stToken, System.StringComparison.Ordinal); nIndex >= 0;
                 nIndex = stText.IndexOf(stToken, nIndex + 1, System.StringComparison.Ordinal))
            {
                int nEnd = nIndex + stToken.Length;
                if ((nIndex == 0 || !IsIdentifierChar(stText[nIndex - 1])) && (nEnd == stText.Length || !IsIdentifierChar(stText[nEnd])))
                    return true;
            }
            return false;
        }

        private static bool IsIdentifierChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }
    }
}
