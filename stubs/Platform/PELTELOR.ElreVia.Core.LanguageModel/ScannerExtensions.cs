// Stand-in for the host platform: the scanner's GetNext with an out token, as callers holding an
// IScanner call it (the stand-in's IScanner declares the ref form, IScanner2 the out form).
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public static class ScannerExtensions
    {
        public static TokenType GetNext(this IScanner scanner, out IToken token)
        {
            token = null;
            return scanner.GetNext(ref token);
        }
    }
}
