// Stand-in for the host platform: parses an IEC type declaration (elementary types, STRING(n),
// WSTRING(n), ARRAY [a..b, ...] OF type) into its class, size and dimensions. A name it does not
// know is a user-defined type of unknown size.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace _3S.ElreVia.Core.LanguageModel
{
    /// <summary>
    /// Both entry points read the text given to the constructor. ParseTypeDeclaration trims the
    /// text and drops trailing semicolons, then tries the array pattern, then the string pattern,
    /// then the fixed elementary names, in that order, and recurses on an array's element type. An
    /// array's size is its element size times the element count of each dimension, read back from
    /// the literal borders, so ARRAY [1..3, 0..1] OF INT gives 2*3*2 = 12. A string without a
    /// length counts as 80 characters and gets one extra character, so WSTRING(10) takes (10+1)*2 =
    /// 22 bytes. ParseOperand drops everything up to the last '#' and all underscores before it
    /// tries an integer literal, then TRUE or FALSE, then a dotted name.
    /// </summary>
    internal sealed class TypeParser : IParser2
    {
        private static readonly Regex ArrayType = new Regex(@"^\s*ARRAY\s*\[(?<dims>[^\]]*)\]\s*OF\s+(?<of>.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex StringType = new Regex(@"^\s*(?<kind>W?STRING)\s*(?:[\(\[]\s*(?<len>\d+)\s*[\)\]])?\s*$", RegexOptions.IgnoreCase);

        private readonly string _text;

        internal TypeParser(string text)
        {
            _text = text;
        }

        public ICompiledType ParseTypeDeclaration()
        {
            return Parse(_text.Trim().TrimEnd(';'));
        }

        IType IParser.ParseTypeDeclaration() => ParseTypeDeclaration();

        private static ICompiledType Parse(string text)
        {
            Match array = ArrayType.Match(text);
            if (array.Success)
            {
                ArrayDimension[] dimensions = array.Groups["dims"].Value.Split(',').Select(d =>
                {
                    string[] borders = d.Split(new[] { ".." }, StringSplitOptions.None);
                    return new ArrayDimension(long.Parse(borders[0].Trim(), CultureInfo.InvariantCulture), long.Parse(borders[1].Trim(), CultureInfo.InvariantCulture));
                }).ToArray();
                return new ArrayCompiledType(dimensions, Parse(array.Groups["of"].Value));
            }
            Match str = StringType.Match(text);
            if (str.Success)
            {
                int length = str.Groups["len"].Success ? int.Parse(str.Groups["len"].Value, CultureInfo.InvariantCulture) : 80;
                bool wide = str.Groups["kind"].Value.Length == 7;
                return new ElementaryType(text.Trim(), wide ? TypeClass.WString : TypeClass.String, (length + 1) * (wide ? 2 : 1));
            }
            string name = text.Trim().ToUpperInvariant();
            switch (name)
            {
                case "BOOL": return new ElementaryType(name, TypeClass.Bool, 1);
                case "BYTE": return new ElementaryType(name, TypeClass.Byte, 1);
                case "SINT": return new ElementaryType(name, TypeClass.SInt, 1);
                case "USINT": return new ElementaryType(name, TypeClass.USInt, 1);
                case "WORD": return new ElementaryType(name, TypeClass.Word, 2);
                case "INT": return new ElementaryType(name, TypeClass.Int, 2);
                case "UINT": return new ElementaryType(name, TypeClass.UInt, 2);
                case "DWORD": return new ElementaryType(name, TypeClass.DWord, 4);
                case "DINT": return new ElementaryType(name, TypeClass.DInt, 4);
                case "UDINT": return new ElementaryType(name, TypeClass.UDInt, 4);
                case "REAL": return new ElementaryType(name, TypeClass.Real, 4);
                case "LWORD": return new ElementaryType(name, TypeClass.LWord, 8);
                case "LINT": return new ElementaryType(name, TypeClass.LInt, 8);
                case "ULINT": return new ElementaryType(name, TypeClass.ULInt, 8);
                case "LREAL": return new ElementaryType(name, TypeClass.LReal, 8);
                default: return new ElementaryType(text.Trim(), TypeClass.Userdef, 0);
            }
        }

        private sealed class ElementaryType : ICompiledType
        {
            private readonly string _name;
            private readonly int _size;

            internal ElementaryType(string name, TypeClass typeClass, int size)
            {
                _name = name;
                Class = typeClass;
                _size = size;
            }

            public TypeClass Class { get; }

            public ICompiledType BaseType => this;

            public int Size(object scope) => _size;

            public override string ToString() => _name;
        }

        private sealed class ArrayCompiledType : IArrayType
        {
            internal ArrayCompiledType(IArrayDimension[] dimensions, ICompiledType baseType)
            {
                Dimensions = dimensions;
                BaseType = baseType;
            }

            public TypeClass Class => TypeClass.Array;

            public ICompiledType BaseType { get; }

            public IArrayDimension[] Dimensions { get; }

            public int Size(object scope) => Dimensions.Aggregate(BaseType.Size(scope), (size, d) =>
                size * (int)(((ILiteralExpression)d.UpperBorder).LongValue - ((ILiteralExpression)d.LowerBorder).LongValue + 1));

            public override string ToString() => "ARRAY [" + string.Join(", ", Dimensions.Select(d => d.ToString())) + "] OF " + BaseType;
        }

        private sealed class ArrayDimension : IArrayDimension
        {
            internal ArrayDimension(long lower, long upper)
            {
                LowerBorder = new Literal(lower);
                UpperBorder = new Literal(upper);
            }

            public IExpression LowerBorder { get; }

            public IExpression UpperBorder { get; }

            public override string ToString() => ((Literal)LowerBorder).LongValue + ".." + ((Literal)UpperBorder).LongValue;
        }

        private sealed class Literal : ILiteralExpression
        {
            internal Literal(long value)
            {
                LongValue = value;
            }

            public long LongValue { get; }

            public ICompiledType Type => new ElementaryType("LINT", TypeClass.LInt, 8);
        }
   
        /// <summary>An integer or boolean literal is a literal expression, a plain (dotted) name a variable; anything else an operand of no known type.</summary>
        public IExpression ParseOperand()
        {
            string text = _text.Trim();
            long value;
            if (long.TryParse(text.Substring(text.LastIndexOf('#') + 1).Replace("_", string.Empty), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value))
                return new Literal(value);
            if (string.Equals(text, "TRUE", System.StringComparison.OrdinalIgnoreCase) || string.Equals(text, "FALSE", System.StringComparison.OrdinalIgnoreCase))
                return new Literal(string.Equals(text, "TRUE", System.StringComparison.OrdinalIgnoreCase) ? 1 : 0);
            if (System.Text.RegularExpressions.Regex.IsMatch(text, @"^[A-Za-z_]\w*(\.[A-Za-z_]\w*)*$"))
                return new Variable(text);
            return new Operand();
        }

        private sealed class Operand : IExpression
        {
            public ICompiledType Type => null;
        }

        private sealed class Variable : IVariableExpression
        {
            internal Variable(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public ICompiledType Type => null;

            /// <summary>A parsed operand is resolved against no signature (nothing is compiled here); no signature has id -1.</summary>
            public int SignatureId => -1;
        }
    }
}
