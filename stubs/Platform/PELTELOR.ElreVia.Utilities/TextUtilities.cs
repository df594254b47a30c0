// Stand-in for the host platform: word boundaries in a line of text (letters, digits and underscores make words).
namespace PELTELOR.ElreVia.Utilities
{
    public static class TextUtilities
    {
        private static bool IsWordChar(char c, string stExtraChars) => char.IsLetterOrDigit(c) || c == '_' || (stExtraChars != null && stExtraChars.IndexOf(c) >= 0);

        /// <summary>The index of the first character of the word at the offset.</summary>
        public static int FindWordStart(string stLine, int nOffset, string stExtraChars)
        {
            int i = nOffset;
            while (i > 0 && IsWordChar(stLine[i - 1], stExtraChars))
                i--;
            return i;
        }

        /// <summary>The index after the last character of the word that goes on from the offset.</summary>
        public static int FindWordEnd(string stLine, int nOffset, string stExtraChars)
        {
            int i = nOffset;
            while (i < stLine.Length && IsWordChar(stLine[i], stExtraChars))
                i++;
            return i;
        }
    }
}
