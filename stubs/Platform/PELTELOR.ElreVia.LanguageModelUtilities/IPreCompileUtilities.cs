// Stand-in for the host platform: the pre-compile utilities of the language model, which evaluate
// constant expressions of an object's declarations (a text list enumeration's values).
using System;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    public interface IPreCompileUtilities
    {
    }

    public interface IPreCompileUtilities4 : IPreCompileUtilities
    {
        /// <summary>The context of the object (in its project) as the compile of the given project sees it.</summary>
        IEvaluationContext3 CreateContext3(int nObjectProjectHandle, int nCompileProjectHandle, Guid objectGuid, IBufferLibInfo libInfo);

        /// <summary>A buffer for the library information the contexts look up.</summary>
        IBufferLibInfo CreateBufferLibInfo();

        IConstantEvaluator CreateConstantEvaluator(IEvaluationContext context);
    }

    public interface IEvaluationContext
    {
    }

    public interface IEvaluationContext3 : IEvaluationContext
    {
    }

    public interface IBufferLibInfo
    {
    }

    public interface IConstantEvaluator
    {
        /// <summary>The value of the constant expression given as text.</summary>
        ILiteralValue Evaluate(string stExpression);
    }
}
