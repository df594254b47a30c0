// Stand-in for the host platform: the pre-compile utilities of the language model, which
// evaluate expressions of declarations (here: the bounds of an array dimension).
using System;
using _3S.ElreVia.Core.LanguageModel;

namespace _3S.ElreVia.LanguageModelUtilities
{
    public interface IPreCompileUtilities
    {
        IEvaluationContext CreateContext(Guid applicationGuid, Guid objectGuid);

        IArrayDimensionEvaluator CreateArrayDimensionEvaluator(IEvaluationContext context);
    }

    public interface IEvaluationContext
    {
    }

    public interface IArrayDimensionEvaluator
    {
        void EvaluateArrayDimension(IArrayDimension dimension, out int lowerBound, out int upperBound);
    }
}
