namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    using System.Diagnostics.CodeAnalysis;
    using System.Text.RegularExpressions;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.LanguageModel;

    /// <summary>
    /// Util class to verify IO Mapping.
    /// </summary>
    [SuppressMessage(
        "StyleCop.CSharp.DocumentationRules",
        "SA1600:ElementsMustBeDocumented",
        Justification = "TODO: Fix and remove this when possible.")]
    public static class UtilIoMapping
    {
        /// <summary>
        /// Holds the values of the reserved words.
        /// Which in this case should not be allowed as variable names, as it could break the setup when running downloads.
        /// </summary>
        [SuppressMessage(
            "Microsoft.StyleCop.CSharp.NamingRules",
            "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter",
            Justification = "TODO: Fix and remove this when possible.")]
        private static readonly string[] _reservedWords = new string[] { "DigitalInputs", "DigitalOutputs", "FastInputs", "FastOutputs" };

        /// <summary>
        /// Verifies if the Variable is a Valid Value.
        /// </summary>
        /// <param name="value">Variable name content.</param>
        /// <returns>True if it is an Invalid Value. False otherwise.</returns>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1614:ElementParameterDocumentationMustHaveText",
            Justification = "TODO: Fix and remove this when possible.")]
        public static bool IsInvalidValue(string value)
        {
            // Get the scanner.
            IScanner scanner = SystemInstances.LanguageModelMgr.CreateScanner(value, false, false, false, false);

            // Get the Parameter.
            _3S.ElreVia.Core.LanguageModel.IExpression parametro = SystemInstances.LanguageModelMgr.CreateParser(scanner).ParseOperand();
            // Only an operand that parses as a plain variable expression counts as valid;
            // literals, calls and other expressions all fall through to true.
            if (parametro is _3S.ElreVia.Core.LanguageModel.IVariableExpression)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the string contains white space characters.
        /// </summary>
        /// <param name="value">Variable name content.</param>
        /// <returns>True if the string contains white space. False otherwise.</returns>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1614:ElementParameterDocumentationMustHaveText",
            Justification = "TODO: Fix and remove this when possible.")]
        public static bool HasWhiteSpace(string value)
        {
            // Matches any single whitespace character anywhere in the value, including tabs and
            // line breaks, not only spaces.
            Regex empty = new Regex(@"\s");
            return empty.IsMatch(value);
        }

        /// <summary>
        /// Verifies if the string contains any special character.
        /// </summary>
        /// <param name="value">Variable name content.</param>
        /// <returns>True if the string contains a special character. False otherwise.</returns>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1614:ElementParameterDocumentationMustHaveText",
            Justification = "TODO: Fix and remove this when possible.")]
        public static bool HasSpecialCharacter(string value)
        {
            // Using a regular expression to allow characters in the alphabet, digits, hyphen and underscore.
            Regex empty = new Regex("^[a-zA-Z0-9-_]*$");
            // The pattern accepts only letters, digits, hyphen and underscore, so any other
            // character makes this return true. An empty string matches the pattern and is not
            // flagged here.
            return !empty.IsMatch(value);
        }

        /// <summary>
        /// Verifies if the string contains any reserved word.
        /// </summary>
        /// <param name="value">Variable name content.</param>
        /// <returns>True if the string contains reserved word. False otherwise.</returns>
        [SuppressMessage(
            "StyleCop.CSharp.MaintainabilityRules",
            "SA1119:StatementMustNotUseUnnecessaryParenthesis",
            Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1614:ElementParameterDocumentationMustHaveText",
            Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1616:ElementReturnValueDocumentationMustHaveText",
            Justification = "TODO: Fix and remove this when possible.")]
        public static bool HasReservedWords(string value)
        {
            // The comparison is exact and case-sensitive against whole names, so "digitalinputs"
            // or "DigitalInputs1" is not treated as reserved.
            return System.Array.IndexOf(_reservedWords, value) >= 0;
        }
    }
}
