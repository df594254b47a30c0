/*
 * Provides string checks for I/O mapping names: parsing as a variable, whitespace, disallowed
 * characters and four reserved words.
 */
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using AP = _3S.ElreVia.LanguageModelObject.AP;
using System.Text.RegularExpressions;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.Verifiers
{
    public static class UtilIoMapping
    {
        private static readonly string[] _reservedWords = new string[]
        {
            "DigitalInputs",
            "DigitalOutputs",
            "FastInputs",
            "FastOutputs"
        };

        /// <summary>
        /// Scans and parses a single operand from the value, and reports it valid only when that
        /// operand is an IVariableExpression.
        /// </summary>
        public static bool IsInvalidValue(string value)
        {
            var parser = AP.Deps.LanguageModelMgr.CreateParser(AP.Deps.LanguageModelMgr.CreateScanner(value, false, false, false, false));
            if (parser.ParseOperand() is IVariableExpression)
            {
                return false;
            }
            return true;
        }
        public static bool HasWhiteSpace(string value)
        {
            Regex reg = new Regex(@"\s");
            return reg.IsMatch(value);
        }

        /// <summary>
        /// Returns true when any character falls outside the pattern's class.
        /// </summary>
        public static bool HasSpecialCharacter(string value)
        {
            Regex reg = new Regex(@"^[a-zA-Z0-9-_]*$");
            return !reg.IsMatch(value);
        }
        /// <summary>
        /// Uses an exact, case-sensitive whole-string match, so "digitalinputs" does not count.
        /// </summary>
        public static bool HasReservedWords(string value)
        {
            return System.Array.IndexOf(_reservedWords, value) >= 0;
        }
    }
}
