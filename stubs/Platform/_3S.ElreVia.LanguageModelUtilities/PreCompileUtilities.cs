// Stand-in for the host platform: evaluates array bounds that are literals; a bound of another
// kind of expression is not evaluated.
using System;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.LanguageModelUtilities
{
    public class PreCompileUtilities : IPreCompileUtilities
    {
        public IEvaluationContext CreateContext(Guid applicationGuid, Guid objectGuid)
        {
            return new EvaluationContext();
        }

        public IArrayDimensionEvaluator CreateArrayDimensionEvaluator(IEvaluationContext context)
        {
            return new ArrayDimensionEvaluator();
        }

        private sealed class EvaluationContext : IEvaluationContext
        {
        }

        private sealed class ArrayDimensionEvaluator : IArrayDimensionEvaluator
        {
            public void EvaluateArrayDimension(IArrayDimension dimension, out int lowerBound, out int upperBound)
            {
                lowerBound = Evaluate(dimension.LowerBorder);
                upperBound = Evaluate(dimension.UpperBorder);
            }

            private static int Evaluate(IExpression expression)
            {
                if (expression is ILiteralExpression literal)
                {
                    return checked((int)literal.LongValue);
                }

                throw new NotSupportedException("Only literal array bounds are evaluated.");
            }
        }
    }
}
