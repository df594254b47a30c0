// Stand-in for the host platform: members of the precompile context and of an expression that 051's
// I/O mapping verifier calls. They stand beside the interfaces (their implementations need not
// change): the text of an expression is parsed as an operand, and an integer or boolean literal (also
// typed, as INT#5) is a literal; any other text is an operand that is not.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public static class ExpressionExtensions
    {
        extension(IPreCompileContext context)
        {
            public IExpressionInfo GetExpressionInfo(Guid applicationGuid, string expression)
            {
                return expression == null ? null : new ExpressionInfo(new TypeParser(expression).ParseOperand());
            }
        }

        extension(IExpression expression)
        {
            public bool IsLiteral => expression is ILiteralExpression;
        }

        private sealed class ExpressionInfo : IExpressionInfo
        {
            internal ExpressionInfo(IExpression expression)
            {
                Expression = expression;
            }

            public IExpression Expression { get; }
        }
    }
}
