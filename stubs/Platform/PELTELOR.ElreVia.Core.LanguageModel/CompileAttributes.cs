// Stand-in for the host platform: the names of the compile attributes the compiler knows.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public static class CompileAttributes
    {
        public const string ATTRIBUTE_NO_COPY = "no_copy";
    }
}
