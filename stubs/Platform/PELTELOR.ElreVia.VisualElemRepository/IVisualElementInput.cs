// Stand-in for the host platform: a complex input installed in the element repository (its
// implementing function block's methods and their variables), as the visualisation's inputs code
// generation reads it to forward the events to the input's block.
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IVisualElementInput
    {
        /// <summary>The name of the implementing function block.</summary>
        string ImplementationName { get; }

        /// <summary>The block's methods.</summary>
        IEnumerable<IVisualElementInputMethod> Methods { get; }
    }

    public interface IVisualElementInputMethod
    {
        string MethodName { get; }

        /// <summary>The method's declared variables, in their order.</summary>
        IEnumerable<IVisualElementInputVariable> Variables { get; }
    }

    public interface IVisualElementInputVariable
    {
        string Name { get; }

        /// <summary>The variable's kind (input, constant input, output, ...).</summary>
        Operator VariableType { get; }

        bool HasAttribute(string stAttribute);
    }
}
