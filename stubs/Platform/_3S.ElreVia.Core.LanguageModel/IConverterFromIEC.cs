// Stand-in for the host platform: parses IEC literals into values.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IConverterFromIEC
    {
    }
}
