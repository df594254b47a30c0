using System.Text.RegularExpressions;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.CYTATRO
{
    /// <summary>
    /// Reads the tagged values that device descriptions store in a parameter's custom items.
    /// </summary>
    public static class CYTATROUtils
    {
        private static readonly Regex TypeNameRegex = new Regex(">(.+)<", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// The tagged text of the custom item at index, or string.Empty when it holds none.
        /// </summary>
        public static string GetVarTypeName(IDataElement dataElement, int index)
        {
            var match = TypeNameRegex.Match(dataElement.CustomItems[index].Data);
            if (match.Success)
            {
                return match.Groups[1].Value.Trim(new[] { ' ', '\r', '\n' });
            }

            return string.Empty;
        }
    }
}
