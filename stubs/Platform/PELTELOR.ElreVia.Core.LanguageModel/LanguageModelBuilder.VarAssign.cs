// Stand-in for the host platform: what the visualisation's variable assignments (032's VarAssignGeneratorVisitor and
// the hotkeys' code) ask of the language model builder: expressions parsed from their text (a leading position pragma
// "{p n}" gives the node its position; literals become literal nodes), type tests of pragma conditions, assertions,
// typed literals and assignments with an operator.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial interface ILanguageModelBuilder3
    {
        IExpression ParseExpression(string stExpression);

        IExpression ParseExpression(string stExpression, bool bImplicit);

        IExpression ParseExpression(ISourcePosition position, string stExpression, bool bImplicit);

        /// <summary>The pragma condition hastype(reference, type).</summary>
        IHasTypeExpression CreateHasTypeExpression(ISourcePosition position, IExpression reference, ICompiledType type);

        /// <summary>The pragma condition hascompatibletype(reference, type).</summary>
        IHasTypeExpression CreateHasCompatibleTypeExpression(ISourcePosition position, IExpression reference, ICompiledType type);

        /// <summary>The elementary type of the class.</summary>
        ICompiledType CreateSimpleType(TypeClass typeClass);

        /// <summary>The pragma that gives the message as an error where the condition does not hold.</summary>
        IPragmaAssertion CreatePragmaAssertion(ISourcePosition position, IExpression condition, string stMessage);

        /// <summary>An integer literal of the type: TYPE#value, or the plain number for TypeClass.Data.</summary>
        IExpression CreateLiteralExpression(ISourcePosition position, long value, TypeClass typeClass);

        /// <summary>An assignment written with the operator (:= for ASSIGN, REF= for ASSIGN_EVENT_LIST).</summary>
        IAssignmentExpression CreateAssignmentExpression(ISourcePosition position, IExpression lvalue, IExpression rvalue, Operator op);
    }

    public interface ILanguageModelBuilder6 : ILanguageModelBuilder3
    {
        /// <summary>An expression parsed from its text; a text that is no expression gives null and the error text.</summary>
        IExpression ParseExpression(ISourcePosition position, string stExpression, bool bImplicit, bool bAllowPragmas, ref string stError);

        /// <summary>Gives the node the position.</summary>
        void SetExprementPosition(IExprementPosition position, IExprement exprement);
    }

    /// <summary>A node that carries compiler messages.</summary>
    public interface IExprement2 : IExprement
    {
        IEnumerable<PELTELOR.ElreVia.Core.Messages.IMessage> GetAllMessages();
    }

    /// <summary>A pragma condition's reference to a variable: variable:name.</summary>
    public interface IVariableReference : IExpression
    {
    }

    /// <summary>An operator of a pragma condition (NOT, AND, OR) on its operands.</summary>
    public interface IPragmaOperatorExpression : IDefinedExpression
    {
    }

    /// <summary>A type test of a pragma condition.</summary>
    public interface IHasTypeExpression : IDefinedExpression
    {
    }

    /// <summary>An access to an array's element: array[index].</summary>
    public interface IIndexAccessExpression : IExpression
    {
        IExpression Var { get; }

        IExpression[] Accesses { get; }
    }

    /// <summary>An access to what a pointer points to: pointer^.</summary>
    public interface IDeRefAccessExpression : IExpression
    {
        IExpression Base { get; }
    }

    /// <summary>A name looked up in the global scope only: __GLOBAL.name.</summary>
    public interface IGlobalScopeExpression : IExpression
    {
        IExpression Base { get; }
    }

    public enum KindOfLiteral
    {
        Bool,
        Int,
        UnsignedInt,
        Float,
        String,
        // the integer kinds under the names the constant evaluations' callers use
        SignedNumerical = Int,
        UnsignedNumerical = UnsignedInt,
        SignedInteger = Int,
        UnsignedInteger = UnsignedInt
    }

    public interface ILiteralValue
    {
        KindOfLiteral KindOf { get; }

        bool Bool { get; }

        long SignedLong { get; }

        ulong UnsignedLong { get; }

        double Float { get; }

        string String { get; }

        /// <summary>Gives the integer value (as SignedLong does).</summary>
        void GetSignedLong(ref long lValue);

        /// <summary>Gives the unsigned integer value (as UnsignedLong does).</summary>
        void GetUnsignedLong(ref ulong ulValue);
    }

    public interface ILiteralExpression : IExpression
    {
        ILiteralValue LiteralValue { get; }
    }

    public partial class LanguageModelBuilder : ILanguageModelBuilder6
    {
        private static readonly Regex s_positionPragma = new Regex(@"^\s*\{p\s+(-?\d+)\s*\}");

        public IExpression ParseExpression(string stExpression)
        {
            return ParseExpression(null, stExpression, true);
        }

        public IExpression ParseExpression(string stExpression, bool bImplicit)
        {
            return ParseExpression(null, stExpression, bImplicit);
        }

        public IExpression ParseExpression(ISourcePosition position, string stExpression, bool bImplicit)
        {
            string stError = null;
            return ParseExpression(position, stExpression, bImplicit, true, ref stError);
        }

        public IExpression ParseExpression(ISourcePosition position, string stExpression, bool bImplicit, bool bAllowPragmas, ref string stError)
        {
            string text = stExpression ?? string.Empty;
            Match pragma = s_positionPragma.Match(text);
            if (pragma.Success)
            {
                if (position == null)
                    position = CreateExprementPosition(long.Parse(pragma.Groups[1].Value, CultureInfo.InvariantCulture));
                text = text.Substring(pragma.Length);
            }
            text = text.Trim();
            if (text.Length == 0)
            {
                stError = "Expression expected";
                return null;
            }
            Literal literal = Literal.TryParse(position, text);
            if (literal != null)
                return literal;
            return ParseAccess(position, text);
        }

        private static readonly Regex s_access = new Regex(@"^(?:__GLOBAL\s*\.\s*)?[A-Za-z_][A-Za-z0-9_]*(?:\s*(?:\.\s*[A-Za-z_][A-Za-z0-9_]*|\[[^\[\]]*\]|\^))*$");

        /// <summary>A variable, or an access to one (member, array element, pointer target, global name), by its last step; other text as it is.</summary>
        private IExpression ParseAccess(ISourcePosition position, string text)
        {
            if (Regex.IsMatch(text, @"^[A-Za-z_][A-Za-z0-9_]*$"))
                return new Variable(position, text);
            if (!s_access.IsMatch(text))
                return new Text(position, text);
            if (text.EndsWith("^"))
                return new DeRefAccess(position, text) { Base = ParseAccess(null, text.Substring(0, text.Length - 1).Trim()) };
            if (text.EndsWith("]"))
            {
                int open = text.LastIndexOf('[');
                return new IndexAccess(position, text)
                {
                    Var = ParseAccess(null, text.Substring(0, open).Trim()),
                    Accesses = text.Substring(open + 1, text.Length - open - 2).Split(',').Select(index => ParseExpression(index)).ToArray(),
                };
            }
            int dot = text.LastIndexOf('.');
            string left = text.Substring(0, dot).Trim();
            string right = text.Substring(dot + 1).Trim();
            if (string.Equals(left, "__GLOBAL", System.StringComparison.OrdinalIgnoreCase))
                return new GlobalScope(position, text) { Base = new Variable(null, right) };
            return new CompoAccess(position, ParseAccess(null, left), new Variable(null, right));
        }

        private sealed class DeRefAccess : Text, IDeRefAccessExpression
        {
            internal DeRefAccess(ISourcePosition position, string text) : base(position, text)
            {
            }

            public IExpression Base { get; internal set; }
        }

        private sealed class IndexAccess : Text, IIndexAccessExpression
        {
            internal IndexAccess(ISourcePosition position, string text) : base(position, text)
            {
            }

            public IExpression Var { get; internal set; }

            public IExpression[] Accesses { get; internal set; }
        }

        private sealed class GlobalScope : Text, IGlobalScopeExpression
        {
            internal GlobalScope(ISourcePosition position, string text) : base(position, text)
            {
            }

            public IExpression Base { get; internal set; }
        }

        public IHasTypeExpression CreateHasTypeExpression(ISourcePosition position, IExpression reference, ICompiledType type)
        {
            return new HasType(position, "hastype(" + reference + ", " + type + ")");
        }

        public IHasTypeExpression CreateHasCompatibleTypeExpression(ISourcePosition position, IExpression reference, ICompiledType type)
        {
            return new HasType(position, "hascompatibletype(" + reference + ", " + type + ")");
        }

        public ICompiledType CreateSimpleType(TypeClass typeClass)
        {
            return ParseType(IecTypeName(typeClass));
        }

        public IPragmaAssertion CreatePragmaAssertion(ISourcePosition position, IExpression condition, string stMessage)
        {
            return new Assertion(position, condition, stMessage);
        }

        public IExpression CreateLiteralExpression(ISourcePosition position, long value, TypeClass typeClass)
        {
            if (typeClass == TypeClass.Data)
                return new Literal(position, value.ToString(CultureInfo.InvariantCulture), KindOfLiteral.Int, value);
            return new Literal(position, IecTypeName(typeClass) + "#" + value.ToString(CultureInfo.InvariantCulture), KindOfLiteral.Int, value);
        }

        public IAssignmentExpression CreateAssignmentExpression(ISourcePosition position, IExpression lvalue, IExpression rvalue, Operator op)
        {
            if (op == Operator.ASSIGN_EVENT_LIST)
                return new OperatorAssignment(position, lvalue, rvalue, " REF= ");
            return CreateAssignmentExpression(position, lvalue, rvalue);
        }

        public void SetExprementPosition(IExprementPosition position, IExprement exprement)
        {
            Text node = exprement as Text;
            if (node != null)
                node.Position = position;
        }

        /// <summary>The IEC name of the type class, whichever of its names the enum gives (T_INT, Int and INT are INT).</summary>
        internal static string IecTypeName(TypeClass typeClass)
        {
            string best = null;
            foreach (string name in System.Enum.GetNames(typeof(TypeClass)))
            {
                if ((TypeClass)System.Enum.Parse(typeof(TypeClass), name) != typeClass)
                    continue;
                string candidate = name.StartsWith("T_") ? name.Substring(2) : name;
                candidate = candidate.ToUpperInvariant();
                if (candidate == "DATEANDTIME")
                    candidate = "DATE_AND_TIME";
                else if (candidate == "TIMEOFDAY")
                    candidate = "TIME_OF_DAY";
                if (best == null || (name == name.ToUpperInvariant() && !name.StartsWith("T_")))
                    best = candidate;
            }
            return best ?? typeClass.ToString().ToUpperInvariant();
        }

        private sealed class HasType : Text, IHasTypeExpression
        {
            internal HasType(ISourcePosition position, string text) : base(position, text)
            {
            }
        }

        private sealed class Assertion : Text, IPragmaAssertion
        {
            internal Assertion(ISourcePosition position, IExpression condition, string stMessage)
                : base(position, "{IF NOT (" + condition + ")}\n{error '" + stMessage + "'}\n{END_IF}")
            {
                ConditionExpression = condition;
            }

            public IExpression ConditionExpression { get; }
        }

        private sealed class OperatorAssignment : Text, IAssignmentExpression
        {
            internal OperatorAssignment(ISourcePosition position, IExpression lvalue, IExpression rvalue, string stOperator) : base(position, lvalue + stOperator + rvalue)
            {
                LValue = lvalue;
                RValue = rvalue;
            }

            public IExpression LValue { get; }

            public IExpression RValue { get; }

            public ELementKind KindOf => default(ELementKind);
        }

        /// <summary>A literal with its value: TRUE/FALSE, integers (typed as TYPE#n, in bases as 16#FF), reals and strings.</summary>
        private sealed class Literal : Text, ILiteralExpression, ILiteralValue
        {
            private readonly object _value;

            internal Literal(ISourcePosition position, string text, KindOfLiteral kind, object value) : base(position, text)
            {
                KindOf = kind;
                _value = value;
            }

            internal static Literal TryParse(ISourcePosition position, string text)
            {
                if (string.Equals(text, "TRUE", System.StringComparison.OrdinalIgnoreCase) || string.Equals(text, "FALSE", System.StringComparison.OrdinalIgnoreCase))
                    return new Literal(position, text, KindOfLiteral.Bool, string.Equals(text, "TRUE", System.StringComparison.OrdinalIgnoreCase));
                if (text.Length >= 2 && ((text[0] == '\'' && text[text.Length - 1] == '\'') || (text[0] == '"' && text[text.Length - 1] == '"')))
                    return new Literal(position, text, KindOfLiteral.String, text.Substring(1, text.Length - 2).Replace("$'", "'").Replace("$$", "$"));
                Match m = Regex.Match(text, @"^(?:([A-Za-z_]+)#)?([-+]?)(?:(2|8|16)#([0-9A-Fa-f_]+)|([0-9_]+))$");
                if (m.Success)
                {
                    string digits = (m.Groups[4].Success ? m.Groups[4].Value : m.Groups[5].Value).Replace("_", string.Empty);
                    ulong number = System.Convert.ToUInt64(digits, m.Groups[3].Success ? int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) : 10);
                    if (m.Groups[2].Value == "-")
                        return new Literal(position, text, KindOfLiteral.Int, -(long)number);
                    if (number > long.MaxValue)
                        return new Literal(position, text, KindOfLiteral.UnsignedInt, number);
                    return new Literal(position, text, KindOfLiteral.Int, (long)number);
                }
                double real;
                if (Regex.IsMatch(text, @"^(?:[A-Za-z_]+#)?[-+]?[0-9_]*\.[0-9_]+(?:[eE][-+]?[0-9]+)?$")
                    && double.TryParse(text.Substring(text.IndexOf('#') + 1).Replace("_", string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out real))
                    return new Literal(position, text, KindOfLiteral.Float, real);
                return null;
            }

            public override bool IsLiteral => true;

            public ILiteralValue LiteralValue => this;

            public KindOfLiteral KindOf { get; }

            public bool Bool => _value is bool && (bool)_value;

            public long SignedLong => _value is long ? (long)_value : 0;

            public ulong UnsignedLong => _value is ulong ? (ulong)_value : _value is long ? (ulong)(long)_value : 0;

            public double Float => _value is double ? (double)_value : 0;

            public string String => _value as string;

            public void GetSignedLong(ref long lValue)
            {
                lValue = SignedLong;
            }

            public void GetUnsignedLong(ref ulong ulValue)
            {
                ulValue = UnsignedLong;
            }
        }
    }
}
