/*
 * Turns arbitrary text into identifier-style text by keeping letters and digits and replacing each
 * run of other characters, underscores included, with one underscore.
 */
using System.Linq;
using System.Text;
using _3S.ElreVia.Core.Components;

namespace CdsObjectsHelper.Objects.Services
{
    [TypeGuid("{2F8DA3DF-E74A-4653-8540-2AA417ABDCAE}")]
    internal class RebuildAsIdentifierName : IRebuildAsIdentifierName
    {
        public string Execute(string baseName)
        {
            var elementName = new StringBuilder();
            // A leading digit gets an underscore prefix, so "3 phase-motor" becomes
            // "_3_phase_motor". An empty string stays empty.
            if (char.IsDigit(baseName.FirstOrDefault()))
                elementName.Append('_');

            var lastChar = '\0';
            foreach (var @char in baseName)
            {
                if (char.IsLetterOrDigit(@char))
                {
                    elementName.Append(@char);
                    lastChar = @char;
                }
                else
                {
                    // Collapses runs of separators, so "a--b" gives "a_b". Trailing separators
                    // still leave one underscore, so "ab!" gives "ab_".
                    if (lastChar != '_')
                        elementName.Append('_');
                    lastChar = '_';
                }
            }

            return elementName.ToString();
        }
    }
}
