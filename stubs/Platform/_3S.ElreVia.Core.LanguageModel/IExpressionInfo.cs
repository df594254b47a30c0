// Stand-in for the host platform: what the precompile context tells of an expression's text.
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IExpressionInfo
    {
        /// <summary>The expression the text parses to.</summary>
        IExpression Expression { get; }
    }
}
