/*
 * CheckName accepts a string only if a scanner is created for it, its first token is an
 * identifier, and the next token is end of input.
 */
using _3S.ElreVia.Core.LanguageModel;

namespace Veltebex.PIDControl
{
   public static class CommonObject
   {
      public static bool CheckName(string stName)
      {
         IToken token;
         IScanner scanner = AP.Deps.LanguageModelMgr.CreateScanner(stName, true, true, true, true);

         return scanner != null && scanner.Match(TokenType.Identifier, true, out token) > 0 && scanner.GetNext(ref token) == TokenType.EOF;
      }
   }
}
