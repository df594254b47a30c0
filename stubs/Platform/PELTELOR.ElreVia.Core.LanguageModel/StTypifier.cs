// Stand-in for the host platform: the typifier of the language model. It gives each name of a parsed expression or
// statement the variable it stands for in the application's compiled POUs: a name in the scope's signature, else the
// name of a POU (typed as that POU); a member after "." in the signature of the type left of it; a formal parameter of
// a call in the signature of what is called. A name that stands for nothing there is an error message (its text
// chosen here: no file gives the host's).
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    internal sealed class StTypifier : IExpressionTypifier3
    {
        private readonly ISignature[] _signatures;
        private readonly ISignature _scope;
        private List<IMessage> _messages;

        /// <param name="signatures">The signatures of the application's POUs.</param>
        /// <param name="nScopeSignatureId">The signature whose variables are in scope, or -1.</param>
        internal StTypifier(ISignature[] signatures, int nScopeSignatureId)
        {
            _signatures = signatures;
            _scope = signatures.FirstOrDefault(s => s.Id == nScopeSignatureId);
        }

        public void TypifyExpression(IExpression expression) => TypifyExpression(expression, out _);

        public void TypifyStatement(IStatement statement) => TypifyStatement(statement, out _);

        public void TypifyExpression(IExpression expression, out IEnumerable<IMessage> messages) => Typify(expression, out messages);

        public void TypifyStatement(IStatement statement, out IEnumerable<IMessage> messages) => Typify(statement, out messages);

        private void Typify(IExprement exprement, out IEnumerable<IMessage> messages)
        {
            _messages = new List<IMessage>();
            Typify(exprement as StNode);
            messages = _messages;
        }

        private void Typify(StNode node)
        {
            switch (node)
            {
                case StVariableExpression variable:
                    ISignature pou = _scope?[variable.Name] == null ? Signature(variable.Name) : null;
                    if (pou != null)
                        variable.Type = new PouType(pou.Name);
                    else
                        Resolve(variable, _scope);
                    break;
                case StCompoAccessExpression compo:
                    Typify((StNode)compo.Left);
                    Resolve((StVariableExpression)compo.Right, Signature(TypeOf(compo.Left)?.Name));
                    break;
                case StCallExpression call:
                    Typify((StNode)call.Callee);
                    ISignature callee = Signature(TypeOf(call.Callee)?.Name);
                    foreach (StAssignmentExpression argument in call.InputAssigns.Concat(call.OutputAssigns).Cast<StAssignmentExpression>())
                    {
                        bool bOutput = argument.KindOf == ELementKind.ELK_ASSIGN_IN;
                        if ((bOutput ? argument.RValue : argument.LValue) is StVariableExpression formal)
                            Resolve(formal, callee);
                        Typify((StNode)(bOutput ? argument.LValue : argument.RValue));
                    }
                    break;
                case null:
                    break;
                default:
                    foreach (StNode child in node.Children)
                        Typify(child);
                    break;
            }
        }

        /// <summary>The type of the expression's last name.</summary>
        private static IType TypeOf(IExpression expression)
        {
            if (expression is ICompoAccessExpression compo)
                return TypeOf(compo.Right);
            return (expression as IVariableExpression)?.Type;
        }

        private ISignature Signature(string stName) => stName == null ? null : _signatures.FirstOrDefault(s => string.Equals(s.Name, stName, StringComparison.OrdinalIgnoreCase));

        private void Resolve(StVariableExpression variable, ISignature signature)
        {
            IVariable found = signature?[variable.Name];
            if (found == null)
            {
                _messages.Add(new Message(string.Format("Identifier '{0}' not defined", variable.Name), Severity.Error));
                return;
            }
            variable.Type = found.Type;
            variable.VariableId = Array.IndexOf(signature.All, found);
            variable.SignatureId = signature.Id;
        }

        /// <summary>The type a POU's name has: the POU.</summary>
        private sealed class PouType : IType
        {
            internal PouType(string stName)
            {
                Name = stName;
            }

            public string Name { get; }

            public TypeClass Class => TypeClass.Userdef;
        }
    }
}
