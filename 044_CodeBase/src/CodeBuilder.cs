using System.Collections.Generic;
using System.Globalization;
using _3S.ElreVia.Core.LanguageModel;

namespace CodeBase
{
    /// <summary>
    /// Writes the pieces of generated IEC code: compile attributes and joined lines.
    /// </summary>
    public static class CodeBuilder
    {
        public const string AttributeQualifiedOnly = "{attribute 'qualified_only'}";

        public const string AttributeLinkalways = "{attribute 'linkalways'}";

        public const string AttributeInitOnOnlChange = "{attribute 'init_on_onlchange'}";

        /// <summary>An attribute with a value, e.g. {attribute 'global_init_slot' := '500001'}.</summary>
        public static string Attribute(string name, object value)
        {
            return string.Format(CultureInfo.InvariantCulture, "{{attribute '{0}' := '{1}'}}", name, value);
        }

        /// <summary>The signature flag attribute with the flag's number.</summary>
        public static string AttributeSignature(SignatureFlag flag)
        {
            return Attribute(CompileAttributes.ATTRIBUTE_SIGNATURE_FLAG, (long)flag);
        }

        /// <summary>The compiled POU flags attribute with the flags' number.</summary>
        public static string AttributePou(CompiledPOUFlags flags)
        {
            return Attribute("compiled_pou_flags", (long)flags);
        }

        public static string JoinLines(IEnumerable<string> lines)
        {
            return string.Join("\n", lines);
        }

        public const string AttributeHide = "{attribute 'hide'}";

        public const string AttributeNoOnlineChange = "{attribute 'no_online_change'}";

        public static string JoinLines(params string[] lines)
        {
            return JoinLines((IEnumerable<string>)lines);
        }

        /// <summary>A declaration section of the kind the flags give (VAR_GLOBAL, VAR_INPUT, VAR_OUTPUT, VAR_STAT, else VAR), CONSTANT when flagged.</summary>
        public static string DeclareVariables(VarFlag flags, params string[] lines)
        {
            string section = flags.HasFlag(VarFlag.Global) ? "VAR_GLOBAL"
                : flags.HasFlag(VarFlag.Input) ? "VAR_INPUT"
                : flags.HasFlag(VarFlag.Output) ? "VAR_OUTPUT"
                : flags.HasFlag(VarFlag.Static) ? "VAR_STAT"
                : "VAR";
            if (flags.HasFlag(VarFlag.Constant))
            {
                section += " CONSTANT";
            }

            var all = new List<string> { section };
            all.AddRange(lines);
            all.Add("END_VAR");
            return JoinLines(all);
        }

        /// <summary>The header of a method, with its return type when it has one.</summary>
        public static string DeclareMethodHeader(string name, string returnType)
        {
            return returnType == null ? "METHOD " + name : "METHOD " + name + " : " + returnType;
        }

        /// <summary>The header of a function block and the interfaces it implements.</summary>
        public static string DeclareFunctionBlockHeader(string name, params string[] interfaces)
        {
            return interfaces.Length == 0 ? "FUNCTION_BLOCK " + name : "FUNCTION_BLOCK " + name + " IMPLEMENTS " + string.Join(", ", interfaces);
        }
    }
}
