// Stand-in for the host platform: the builder of structured language models (statements and
// expressions of generated code) and the sequence a caller adds statements to.
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface ILanguageModelBuilder
    {
        ISequenceStatement2 CreateSequenceStatement(ISourcePosition position);

        IVariableExpression2 CreateVariableExpression(ISourcePosition position, string name);

        IExpression CreateLiteralExpression(ISourcePosition position, long value);

        IExpression CreateIndexAccessExpression(ISourcePosition position, IExpression array, IExpression index);

        IExpression CreateCallExpression(ISourcePosition position, IExpression callee, IExpression[] arguments);

        IConversionExpression CreateConversionExpression(ISourcePosition position, TypeClass from, TypeClass to, IExpression expression);

        IExpressionStatement CreateAssignmentStatement(ISourcePosition position, IExpression lvalue, IExpression rvalue);

        ICompoAccessExpression CreateCompoAccessExpression(ISourcePosition position, IExpression left, IExpression right);

        ICaseLabelStatement CreateCaseLabelStatement(ISourcePosition position, System.Collections.Generic.List<IExpression> labels);

        ICase CreateCase(ICaseLabelStatement label, ISequenceStatement body);

        ICaseStatement CreateCaseStatement(ISourcePosition position, IExpression condition, System.Collections.Generic.List<ICase> cases, ISequenceStatement elseStatement);

        /// <summary>A statement that is a compiler pragma, given as its text.</summary>
        IStatement CreatePragmaStatement(ISourcePosition position, string stPragma);
    }

    /// <summary>The labels of one case of a CASE statement.</summary>
    public interface ICaseLabelStatement : ICaseLabel, IStatement
    {
    }

    public partial interface ILanguageModelBuilder3 : ILanguageModelBuilder
    {
    }

    public interface ISequenceStatement2 : ISequenceStatement
    {
        void InsertStatement(int iIndex, IStatement statement);

        /// <summary>Appends the statements of the other sequence.</summary>
        void AddSequenceStatement(ISequenceStatement sequence);
    }
}
