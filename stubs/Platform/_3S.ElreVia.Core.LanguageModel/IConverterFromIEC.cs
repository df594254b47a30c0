// Stand-in for the host platform: parses IEC literals into values.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IConverterFromIEC
    {
        void GetInteger(string stLiteral, out object value, out TypeClass typeClass);

        void GetLiteralValue(string stLiteral, out object value, out TypeClass typeClass);

        bool GetBoolean(string stLiteral);

        /// <summary>The duration a TIME literal gives, in milliseconds.</summary>
        long GetDuration(string stLiteral);
    }
}

namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IConverterFromIEC2 : IConverterFromIEC
    {
    }
}
