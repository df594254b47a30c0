// Stand-in for the host platform: the language model utilities service: its pre-compile utilities,
// whose constant evaluator gives the value of a literal as the language model builder parses it
// (TRUE/FALSE, integers with type prefix and base, reals, strings); other text (a name: no
// declarations are compiled here) stands for itself, a string value.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
    [TypeGuid("{85ab8391-95d2-4ee4-ac0c-dc452616fdff}")]
    public class LanguageModelUtilities : ILanguageModelUtilities2, ILanguageModelUtilities
    {
        public IPreCompileUtilities PreCompileUtils { get; } = new PreCompileUtilities();

        public ICompileUtilities CompileUtils { get; } = new CompileUtilities();

        /// <summary>Parses the expression as the language model builder does; its constant value is the constant
        /// evaluator's (names stand for themselves: no declarations are compiled here).</summary>
        private sealed class CompileUtilities : ICompileUtilities
        {
            public IExpression ParseAndTypifyExpression(Guid applicationGuid, string stExpression, int signatureId, ref IEnumerable<Core.Messages.IMessage> errors)
            {
                try
                {
                    return new TypifiedExpression(new LanguageModelBuilder().ParseExpression(stExpression), stExpression);
                }
                catch (Exception ex)
                {
                    errors = new Core.Messages.IMessage[] { new Core.Messages.Message(ex.Message, Core.Messages.Severity.Error) };
                    return null;
                }
            }
        }

        private sealed class TypifiedExpression : IExpression5
        {
            private readonly IExpression _expression;
            private readonly string _stText;

            internal TypifiedExpression(IExpression expression, string stText)
            {
                _expression = expression;
                _stText = stText;
            }

            public ISourcePosition Position => _expression.Position;

            public bool IsLiteral => _expression.IsLiteral;

            public ILiteralValue Literal(IScope scope) => new ConstantEvaluator().Evaluate(_stText);
        }

        private sealed class PreCompileUtilities : IPreCompileUtilities4
        {
            public IEvaluationContext3 CreateContext3(int nObjectProjectHandle, int nCompileProjectHandle, Guid objectGuid, IBufferLibInfo libInfo)
            {
                return new Context();
            }

            public IBufferLibInfo CreateBufferLibInfo()
            {
                return new BufferLibInfo();
            }

            public IConstantEvaluator CreateConstantEvaluator(IEvaluationContext context)
            {
                return new ConstantEvaluator();
            }
        }

        private sealed class Context : IEvaluationContext3
        {
        }

        private sealed class BufferLibInfo : IBufferLibInfo
        {
        }

        private sealed class ConstantEvaluator : IConstantEvaluator
        {
            public ILiteralValue Evaluate(string stExpression)
            {
                ILiteralExpression literal = new LanguageModelBuilder().ParseExpression(stExpression) as ILiteralExpression;
                return literal != null ? literal.LiteralValue : new TextValue(stExpression);
            }
        }

        /// <summary>A text that is no literal, as its own (string) value.</summary>
        private sealed class TextValue : ILiteralValue
        {
            internal TextValue(string stText)
            {
                String = stText;
            }

            public KindOfLiteral KindOf => KindOfLiteral.String;

            public bool Bool => false;

            public long SignedLong => 0;

            public ulong UnsignedLong => 0;

            public double Float => 0;

            public string String { get; }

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
