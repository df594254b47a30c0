// Stand-in for the host platform: writes values as IEC literals.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IConverterToIEC
    {
        string GetInteger(object value, TypeClass typeClass);

        string GetLiteralText(object value, TypeClass typeClass);

        string GetBoolean(bool value);

        string GetSingleByteString(string value);
    }
}
