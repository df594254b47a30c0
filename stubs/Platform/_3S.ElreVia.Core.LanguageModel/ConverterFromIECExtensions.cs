// Stand-in for the host platform: GetLiteralValue in the form with ref arguments, as 053's
// GeneralParametersTable calls it; it hands on to the converter's own GetLiteralValue.
namespace _3S.ElreVia.Core.LanguageModel
{
    public static class ConverterFromIECExtensions
    {
        public static void GetLiteralValue(this IConverterFromIEC converter, string stLiteral, ref object value, ref TypeClass typeClass)
        {
            converter.GetLiteralValue(stLiteral, out value, out typeClass);
        }
    }
}
