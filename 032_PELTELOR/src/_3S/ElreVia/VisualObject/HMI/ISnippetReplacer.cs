/*
 * Replaces a snippet with new text inside the given expression context.
 */
namespace PELTELOR.ElreVia.VisualObject.HMI
{
  internal interface ISnippetReplacer
  {
    void ReplaceSnippet(string stNewSnippet, IVisualizationExprementContext ctx);
  }
}
