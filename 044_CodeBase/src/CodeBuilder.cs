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
    }
}
