/*
 * Captures one online variable reference as read-only strings (qualified name, type class, current
 * value, forced flag) and an assignment-style line built from them, all fixed at construction.
 */
using _3S.ElreVia.Core.LanguageModel;
using System;
using System.Linq;

namespace Evsatro.DiagramEditor.ExportImportOnlineVariables
{
    public class ExportVar
    {
        public ExportVar(_3S.ElreVia.Core.Online.IOnlineVarRef  onlineVar)
        {
            var strExpresion = onlineVar.Expression.ToString();

            var signature = ExportImportOnlineVarsService.GetSignature(onlineVar);

            SignatureName = signature.OrgName;
            // The signature name is prefixed unless some dot-separated segment already equals it:
            // 'a.b' with signature 'P' becomes 'P.a.b', while 'P.a.b' stays as is.
            Name = strExpresion.Split('.').Contains(SignatureName) ? strExpresion : SignatureName + "."+ strExpresion;
            Type = onlineVar.Expression.Type.Class.ToString();
            Value = onlineVar.Value.ToString();
            IsForced = onlineVar.Forced;
            Expression = Name + " := "+ Value + " {TYPE = " + Type + "}";
        }

        public string Name { get; }

        public string SignatureName { get; }

        public string Value { get; }

        public string Type { get; }

        public string Expression { get; }

        public bool IsForced { get; }
    }
}
