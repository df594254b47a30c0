// Stand-in for the host platform: the compile utilities: an expression parsed and typified in a signature.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    public interface ICompileUtilities
    {
        /// <summary>The expression of the text, typified in the signature of the application; what parsing it
        /// found wrong is added to the errors (and no expression given then).</summary>
        IExpression ParseAndTypifyExpression(Guid applicationGuid, string stExpression, int signatureId, ref IEnumerable<IMessage> errors);
    }
}
