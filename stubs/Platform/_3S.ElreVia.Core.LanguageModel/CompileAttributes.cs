// Stand-in for the host platform: the names of the compile attributes the compiler knows.
namespace _3S.ElreVia.Core.LanguageModel
{
    public static class CompileAttributes
    {
        public const string ATTRIBUTE_OBJECT_NAME = "object_name";
        public const string ATTRIBUTE_SIGNATURE_FLAG = "signatureflag";
    }
}
