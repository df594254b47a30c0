// Stand-in for the host platform: the builder's members the visualisation manager's generated code (032) calls.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial interface ILanguageModelBuilder3
    {
        /// <summary>An expression as a statement of its own, at no source position.</summary>
        IStatement CreateExpressionStatement(IExpression expression);
    }

    public partial class LanguageModelBuilder
    {
        public IStatement CreateExpressionStatement(IExpression expression)
        {
            return CreateExpressionStatement(null, expression);
        }
    }
}
