// Stand-in for the host platform: converts between values and IEC literal text.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IConverterToIEC
    {
        string GetLiteralText(object value, TypeClass typeClass);
    }

    public interface IConverterFromIEC
    {
        void GetLiteralValue(string stLiteral, ref object value, ref TypeClass typeClass);
    }
}
