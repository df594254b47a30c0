// Stand-in for the host platform: the structured text parser of the language model. It reads statements
// (assignments, calls, IF, WHILE, RETURN), expressions (and the conversion __CAST) and variable declarations, and gives
// each node its source position (line id, offset in the line, length).
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public class StParser : IParser4
    {
        private static readonly string[] s_statementEnds = { "END_IF", "ELSIF", "ELSE", "END_WHILE" };
        private readonly List<StToken> _tokens = new List<StToken>();
        private int _nIndex;

        public StParser(IScanner scanner, Guid objectGuid)
        {
            ObjectGuid = objectGuid;
            StScanner st = (StScanner)scanner;
            bool bComments = st.IncludeComments, bPragmas = st.IncludePragmas, bWs = st.IncludeWhitespaces, bEol = st.IncludeEndOfLines;
            st.IncludeComments = st.IncludePragmas = st.IncludeWhitespaces = st.IncludeEndOfLines = false;
            StToken token;
            do
            {
                st.Next(out token);
                _tokens.Add(token);
            } while (token.Type != TokenType.File);
            st.IncludeComments = bComments;
            st.IncludePragmas = bPragmas;
            st.IncludeWhitespaces = bWs;
            st.IncludeEndOfLines = bEol;
        }

        public Guid ObjectGuid { get; }

        private StToken Current => _tokens[_nIndex];

        private StToken Previous => _tokens[Math.Max(0, _nIndex - 1)];

        private bool IsKeyword(string stKeyword) => Current.Type == TokenType.Identifier && string.Equals(Current.Text, stKeyword, StringComparison.OrdinalIgnoreCase);

        private bool IsOperator(Operator op) => Current.Type == TokenType.Operator && Current.Operator == op;

        private StToken Take() => _tokens[_nIndex++];

        private void Expect(Operator op)
        {
            if (!IsOperator(op))
                throw new FormatException("Expected " + op + " at offset " + Current.DocumentOffset + ", found '" + Current.Text + "'");
            Take();
        }

        private void ExpectKeyword(string stKeyword)
        {
            if (!IsKeyword(stKeyword))
                throw new FormatException("Expected " + stKeyword + " at offset " + Current.DocumentOffset + ", found '" + Current.Text + "'");
            Take();
        }

        /// <summary>Gives the node the position from the start token to the last token taken.</summary>
        private T Span<T>(T node, StToken start) where T : StNode
        {
            StToken end = Previous;
            int nLength = end.DocumentOffset + end.Length - start.DocumentOffset;
            node.Position = new SourcePosition(start.LineId, (short)start.LineOffset, (short)nLength, ObjectGuid) { DocumentOffset = start.DocumentOffset };
            return node;
        }

        public ISequenceStatement ParseStatement()
        {
            StToken start = Current;
            List<IStatement> statements = new List<IStatement>();
            while (Current.Type != TokenType.File && !s_statementEnds.Any(IsKeyword))
            {
                if (IsOperator(Operator.Semicolon))
                {
                    Take();
                    continue;
                }
                statements.Add(ParseSingleStatement());
            }
            return Span(new StSequenceStatement(statements.ToArray()), start);
        }

        private IStatement ParseSingleStatement()
        {
            StToken start = Current;
            if (IsKeyword("IF"))
            {
                Take();
                IExpression condition = ParseOr();
                ExpectKeyword("THEN");
                IStatement ifThen = ParseStatement();
                List<IElseIf> elseIfs = new List<IElseIf>();
                IStatement ifElse = null;
                while (IsKeyword("ELSIF"))
                {
                    StToken elseIfStart = Take();
                    IExpression elseIfCondition = ParseOr();
                    ExpectKeyword("THEN");
                    elseIfs.Add(Span(new StElseIf(elseIfCondition, ParseStatement()), elseIfStart));
                }
                if (IsKeyword("ELSE"))
                {
                    Take();
                    ifElse = ParseStatement();
                }
                ExpectKeyword("END_IF");
                TakeSemicolon();
                return Span(new StIfStatement(condition, ifThen, elseIfs.ToArray(), ifElse), start);
            }
            if (IsKeyword("WHILE"))
            {
                Take();
                IExpression condition = ParseOr();
                ExpectKeyword("DO");
                IStatement controlled = ParseStatement();
                ExpectKeyword("END_WHILE");
                TakeSemicolon();
                return Span(new StWhileStatement(condition, controlled), start);
            }
            if (IsKeyword("RETURN"))
            {
                Take();
                TakeSemicolon();
                return Span(new StReturnStatement(), start);
            }
            IExpression expression = ParseExpression();
            TakeSemicolon();
            return Span(new StExpressionStatement(expression), start);
        }

        private void TakeSemicolon()
        {
            if (IsOperator(Operator.Semicolon))
                Take();
        }

        /// <summary>Through the parser's contract a text that does not parse (or has more after the expression) gives no
        /// tree, as the host's callers expect; the class's own methods throw.</summary>
        ISequenceStatement IParser.ParseStatement() => ParseWhole(ParseStatement);

        IExpression IParser2.ParseExpression() => ParseWhole(ParseExpression);

        private T ParseWhole<T>(Func<T> parse) where T : class
        {
            try
            {
                T result = parse();
                return Current.Type == TokenType.File ? result : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>An expression; "a := b" gives an assignment.</summary>
        public IExpression ParseExpression()
        {
            StToken start = Current;
            IExpression left = ParseOr();
            if (IsOperator(Operator.Assign))
            {
                Take();
                return Span(new StAssignmentExpression(left, ParseOr(), ELementKind.ELK_ASSIGN), start);
            }
            return left;
        }

        private IExpression ParseOr()
        {
            StToken start = Current;
            IExpression left = ParseAnd();
            while (IsKeyword("OR") || IsKeyword("XOR"))
            {
                string stOp = Take().Text;
                left = Span(new StOperatorExpression(stOp, left, ParseAnd()), start);
            }
            return left;
        }

        private IExpression ParseAnd()
        {
            StToken start = Current;
            IExpression left = ParseComparison();
            while (IsKeyword("AND"))
            {
                Take();
                left = Span(new StOperatorExpression("AND", left, ParseComparison()), start);
            }
            return left;
        }

        private IExpression ParseComparison()
        {
            StToken start = Current;
            IExpression left = ParseAdditive();
            Operator[] comparisons = { Operator.Equal, Operator.NotEqual, Operator.Less, Operator.LessEqual, Operator.Greater, Operator.GreaterEqual };
            if (Current.Type == TokenType.Operator && comparisons.Contains(Current.Operator))
            {
                string stOp = Take().Text;
                left = Span(new StOperatorExpression(stOp, left, ParseAdditive()), start);
            }
            return left;
        }

        private IExpression ParseAdditive()
        {
            StToken start = Current;
            IExpression left = ParseMultiplicative();
            while (IsOperator(Operator.Plus) || IsOperator(Operator.Minus))
            {
                string stOp = Take().Text;
                left = Span(new StOperatorExpression(stOp, left, ParseMultiplicative()), start);
            }
            return left;
        }

        private IExpression ParseMultiplicative()
        {
            StToken start = Current;
            IExpression left = ParseUnary();
            while (IsOperator(Operator.Multiply) || IsOperator(Operator.Divide) || IsKeyword("MOD"))
            {
                string stOp = Take().Text;
                left = Span(new StOperatorExpression(stOp, left, ParseUnary()), start);
            }
            return left;
        }

        private IExpression ParseUnary()
        {
            StToken start = Current;
            if (IsKeyword("NOT") || IsOperator(Operator.Minus))
            {
                string stOp = Take().Text;
                return Span(new StOperatorExpression(stOp, null, ParseUnary()), start);
            }
            return ParsePrimary();
        }

        private IExpression ParsePrimary()
        {
            StToken start = Current;
            if (Current.Type == TokenType.Literal || IsKeyword("TRUE") || IsKeyword("FALSE"))
                return Span(new StLiteralExpression(Take().Text), start);
            if (IsOperator(Operator.LeftParentheses))
            {
                Take();
                IExpression inner = ParseOr();
                Expect(Operator.RightParentheses);
                return inner;
            }
            if (Current.Type != TokenType.Identifier)
                throw new FormatException("Unexpected '" + Current.Text + "' at offset " + Current.DocumentOffset);
            if (IsKeyword("__CAST") && _tokens[_nIndex + 1].Type == TokenType.Operator && _tokens[_nIndex + 1].Operator == Operator.LeftParentheses)
                return ParseCast(start);
            IExpression expression = Span(new StVariableExpression(Take().Text), start);
            while (true)
            {
                if (IsOperator(Operator.Dot))
                {
                    Take();
                    StToken memberStart = Current;
                    IExpression member = Span(new StVariableExpression(Take().Text), memberStart);
                    expression = Span(new StCompoAccessExpression(expression, member), start);
                }
                else if (IsOperator(Operator.LeftParentheses))
                {
                    expression = ParseCallArguments(expression, start);
                }
                else
                    return expression;
            }
        }

        /// <summary>"__CAST(value, type)": the value converted to the type named (its first word kept, as declarations keep it).</summary>
        private IExpression ParseCast(StToken start)
        {
            Take();
            Take();
            IExpression value = ParseOr();
            Expect(Operator.Comma);
            string stTypeName = Current.Text;
            for (int nDepth = 0; Current.Type != TokenType.File && !(nDepth == 0 && IsOperator(Operator.RightParentheses)); Take())
                nDepth += IsOperator(Operator.LeftParentheses) || IsOperator(Operator.LeftBracket) ? 1 : IsOperator(Operator.RightParentheses) || IsOperator(Operator.RightBracket) ? -1 : 0;
            Expect(Operator.RightParentheses);
            return Span(new StConversionExpression(value, stTypeName), start);
        }

        private IExpression ParseCallArguments(IExpression callee, StToken start)
        {
            Expect(Operator.LeftParentheses);
            List<IAssignmentExpression> inputs = new List<IAssignmentExpression>();
            List<IAssignmentExpression> outputs = new List<IAssignmentExpression>();
            while (!IsOperator(Operator.RightParentheses))
            {
                StToken argStart = Current;
                bool bNamed = Current.Type == TokenType.Identifier && _tokens[_nIndex + 1].Type == TokenType.Operator;
                if (bNamed && _tokens[_nIndex + 1].Operator == Operator.Assign)
                {
                    IExpression formal = Span(new StVariableExpression(Take().Text), argStart);
                    Take();
                    inputs.Add(Span(new StAssignmentExpression(formal, ParseOr(), ELementKind.ELK_ASSIGN), argStart));
                }
                else if (bNamed && _tokens[_nIndex + 1].Operator == Operator.OutputAssign)
                {
                    IExpression formal = Span(new StVariableExpression(Take().Text), argStart);
                    Take();
                    IExpression target = IsOperator(Operator.Comma) || IsOperator(Operator.RightParentheses) ? new StNullExpression() : ParseOr();
                    outputs.Add(Span(new StAssignmentExpression(target, formal, ELementKind.ELK_ASSIGN_IN), argStart));
                }
                else
                {
                    IExpression value = ParseOr();
                    inputs.Add(Span(new StAssignmentExpression(new StNullExpression(), value, ELementKind.ELK_ASSIGN), argStart));
                }
                if (!IsOperator(Operator.Comma))
                    break;
                Take();
            }
            Expect(Operator.RightParentheses);
            return Span(new StCallExpression(callee, inputs.ToArray(), outputs.ToArray()), start);
        }

        /// <summary>
        /// The declaration of a POU: an optional header (PROGRAM, FUNCTION_BLOCK, FUNCTION name [: type]) and its
        /// VAR blocks up to END_VAR.
        /// </summary>
        public IStatement ParseVariableDeclarationList()
        {
            StToken start = Current;
            string stName = null;
            IExpression nameExpression = null;
            if (IsKeyword("PROGRAM") || IsKeyword("FUNCTION_BLOCK") || IsKeyword("FUNCTION") || IsKeyword("METHOD"))
            {
                Take();
                StToken nameStart = Current;
                stName = Take().Text;
                nameExpression = Span(new StVariableExpression(stName), nameStart);
                if (IsOperator(Operator.Colon))
                {
                    Take();
                    Take();
                }
                TakeSemicolon();
            }
            List<IVariableDeclarationListStatement> lists = new List<IVariableDeclarationListStatement>();
            while (Current.Type == TokenType.Identifier && Current.Text.StartsWith("VAR", StringComparison.OrdinalIgnoreCase))
            {
                StToken listStart = Current;
                string stKind = Take().Text.ToUpperInvariant();
                VarFlag flags = stKind == "VAR_INPUT" ? VarFlag.VarInput : stKind == "VAR_OUTPUT" ? VarFlag.VarOutput : stKind == "VAR_IN_OUT" ? VarFlag.VarInOut
                    : stKind == "VAR_EXTERNAL" ? VarFlag.VarExternal : VarFlag.Local;
                while (IsKeyword("CONSTANT") || IsKeyword("RETAIN") || IsKeyword("PERSISTENT"))
                {
                    if (IsKeyword("CONSTANT"))
                        flags |= VarFlag.VarConst;
                    Take();
                }
                List<IVariableDeclarationStatement> declarations = new List<IVariableDeclarationStatement>();
                while (!IsKeyword("END_VAR") && Current.Type != TokenType.File)
                    declarations.Add(ParseDeclaration());
                ExpectKeyword("END_VAR");
                lists.Add(Span(new StVariableDeclarationListStatement(flags, declarations.ToArray()), listStart));
            }
            return Span(new StPouDeclarationStatement(stName, nameExpression, lists.ToArray()), start);
        }

        private IVariableDeclarationStatement ParseDeclaration()
        {
            StToken start = Current;
            List<IExpression> names = new List<IExpression>();
            do
            {
                if (IsOperator(Operator.Comma))
                    Take();
                StToken nameStart = Current;
                names.Add(Span(new StVariableExpression(Take().Text), nameStart));
            } while (IsOperator(Operator.Comma));
            IExpression address = null;
            if (IsKeyword("AT"))
            {
                Take();
                StToken addressStart = Current;
                string stAddress = string.Empty;
                while (Current.Type != TokenType.File && !IsOperator(Operator.Colon))
                    stAddress += Take().Text;
                address = Span(new StVariableExpression(stAddress), addressStart);
            }
            Expect(Operator.Colon);
            StToken typeStart = Current;
            IExpression typeExpression = Span(new StVariableExpression(Current.Text), typeStart);
            int nDepth = 0;
            while (Current.Type != TokenType.File && !(nDepth == 0 && (IsOperator(Operator.Semicolon) || IsOperator(Operator.Assign))))
            {
                if (IsOperator(Operator.LeftParentheses) || IsOperator(Operator.LeftBracket))
                    nDepth++;
                else if (IsOperator(Operator.RightParentheses) || IsOperator(Operator.RightBracket))
                    nDepth--;
                Take();
            }
            string stTypeName = typeStart.Text;
            IExpression initial = null;
            if (IsOperator(Operator.Assign))
            {
                Take();
                initial = ParseOr();
            }
            Expect(Operator.Semicolon);
            return Span(new StVariableDeclarationStatement(names.ToArray(), stTypeName, typeExpression) { Address = address, Initial = initial }, start);
        }

        /// <summary>
        /// The signature of a POU's declaration: its variables with their kind, type, address, initial value
        /// and the place of their name; a declaration that does not parse gives an error message instead.
        /// </summary>
        public ISignature ParseInterface()
        {
            List<IVariable> variables = new List<IVariable>();
            List<Messages.IMessage> messages = new List<Messages.IMessage>();
            string stName = null;
            try
            {
                StPouDeclarationStatement declaration = (StPouDeclarationStatement)ParseVariableDeclarationList();
                stName = declaration.Name;
                foreach (StVariableDeclarationListStatement list in declaration.DeclarationLists.Cast<StVariableDeclarationListStatement>())
                    foreach (StVariableDeclarationStatement decl in list.Declarations.Cast<StVariableDeclarationStatement>())
                        foreach (StVariableExpression name in decl.VariableNames.Cast<StVariableExpression>())
                            variables.Add(new StVariable(name, list.Flags, decl.TypeName, decl.TypeExpression) { Address = decl.Address, Initial = decl.Initial });
            }
            catch (FormatException e)
            {
                messages.Add(new ParseMessage(ObjectGuid, Current.LineId, e.Message));
            }
            return new StSignature(ObjectGuid, stName, variables.ToArray(), messages.ToArray());
        }

        private sealed class ParseMessage : Messages.IMessage
        {
            internal ParseMessage(Guid objectGuid, long lPosition, string stText)
            {
                ObjectGuid = objectGuid;
                Position = lPosition;
                Text = stText;
            }

            public int ProjectHandle => -1;
            public Guid ObjectGuid { get; }
            public long Position { get; }
            public short PositionOffset => 0;
            public short Length => 0;
            public string Text { get; }
            public Messages.Severity Severity => Messages.Severity.Error;
        }
    }
}
