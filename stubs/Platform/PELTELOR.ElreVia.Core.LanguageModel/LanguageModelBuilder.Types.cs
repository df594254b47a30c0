// Stand-in for the host platform: the builder parses a type given as IEC text (the return
// types and type tests of the visualisation's generated code) and builds a call statement with
// its arguments in order.
using System;
using System.Linq;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial interface ILanguageModelBuilder3
    {
        ICompiledType ParseType(string stType);

        ICompiledType ParseType(string stType, bool bImplicit);

        /// <summary>A call of a POU with its arguments in order (non-formal) and its outputs assigned: callee(a, b, out => x);</summary>
        IStatement CreateNonFormalCallStatement(ISourcePosition position, IExpression callee, IExpression instance, IExpression result, IExpression[] arguments, IAssignmentExpression[] outputAssignments);
    }

    public partial class LanguageModelBuilder
    {
        public ICompiledType ParseType(string stType)
        {
            return ParseType(stType, false);
        }

        public ICompiledType ParseType(string stType, bool bImplicit)
        {
            if (stType == null)
                throw new ArgumentNullException("stType");
            return new CompiledType(stType.Trim());
        }

        public IStatement CreateNonFormalCallStatement(ISourcePosition position, IExpression callee, IExpression instance, IExpression result, IExpression[] arguments, IAssignmentExpression[] outputAssignments)
        {
            string stCallee = instance != null ? instance + "." + callee : callee.ToString();
            string stCall = stCallee + "(" + string.Join(", ", (arguments ?? new IExpression[0]).Select(a => a.ToString())
                .Concat((outputAssignments ?? new IAssignmentExpression[0]).Select(o => o.LValue + " => " + o.RValue))) + ")";
            return new ExpressionStatement(position, new Text(position, result != null ? result + " := " + stCall : stCall));
        }

        /// <summary>A type of the given IEC text; an elementary type name gives its class, any other a user-defined one.</summary>
        private sealed class CompiledType : ICompiledType
        {
            internal CompiledType(string stName)
            {
                Name = stName;
                TypeClass typeClass;
                Class = stName.Length > 0 && !char.IsDigit(stName[0]) && Enum.TryParse(stName, true, out typeClass) ? typeClass : TypeClass.Userdef;
            }

            public string Name { get; }

            public TypeClass Class { get; }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
