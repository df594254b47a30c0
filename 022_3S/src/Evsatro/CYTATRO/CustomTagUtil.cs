using _3S.ElreVia.DeviceObject;

namespace Evsatro.CYTATRO
{
    /// <summary>
    /// Reads the custom tags that device descriptions put on parameters.
    /// </summary>
    public static class CustomTagUtil
    {
        private const string HiddenTagIdentifier = "Hidden";

        /// <summary>
        /// True when the parameter carries a "Hidden" custom item whose tagged value is 1 or TRUE.
        /// </summary>
        public static bool VerifyIsHidden(IDataElement parameter)
        {
            if (parameter == null || parameter.CustomItems == null)
            {
                return false;
            }
            for (int i = 0; i < parameter.CustomItems.Count; i++)
            {
                if (string.Equals(parameter.CustomItems[i].Name, HiddenTagIdentifier, System.StringComparison.OrdinalIgnoreCase))
                {
                    string value = CYTATROUtils.GetVarTypeName(parameter, i);
                    return value == "1" || string.Equals(value, "TRUE", System.StringComparison.OrdinalIgnoreCase);
                }
            }
            return false;
        }
    }
}
