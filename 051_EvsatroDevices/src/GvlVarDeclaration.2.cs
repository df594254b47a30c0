/*
 * Describes one global diagnostics variable and can tell whether such a variable is declared in
 * global variable list text. Setting Name also rewrites Comment, so a Comment assigned before Name
 * is replaced. The two static methods build a regex from the variable name and apply it without
 * regard to letter case. ExtractVarDeclaration turns a match into a new instance carrying the
 * optional %Q address and the type.
 */
using System;
using _3S.ElreVia.Core.Reporting;
using _3S.ElreVia.Utilities.Global;
using _3S.ElreVia.VarDeclObject;
using System.Text.RegularExpressions;
using System.Globalization;
using Evsatro.Devices.Properties;
using Resources = Evsatro.Devices.Properties.Resources;
using _3S.ElreVia.Core.Commands;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices
{
    public class GvlVarDeclaration : IVarDeclaration
    {
        private string _address;
        private string _comment;
        private string _initValue;
        private string _name;
        private string _type;
        private VarDeclarationFlags _flags;

        /// <summary>
        /// GetVarName fills this pattern, so a name such as "Rack 1" becomes "DG_Rack_1".
        /// </summary>
        private const string VarNameFormatString = "DG_{0}";

        // Variables declaration as: PRAGMA attribute, variable name and type and optionally mapped variable as: {var_name}  {AT %address}  : {type};
        private const string VarDeclRegex = @"{0}\s+(AT\s+(%Q[WBX][0-9.]+)\s*)?:\s*([a-z0-9_]+);";

        /// <summary>
        /// The type starts as an empty string and the flags as zero, while the address, comment and
        /// initial value start as null.
        /// </summary>
        public GvlVarDeclaration()
        {
            _type = string.Empty;
            _flags = 0;
        }

        public GvlVarDeclaration(string name)
            : this()
        {
            Name = name;
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public VarDeclarationFlags Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        public string InitValue
        {
            get { return _initValue; }
            set { _initValue = value; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Every name assignment overwrites the comment, for example "DG_X diagnostics
                // variable".
                _comment = string.Format(CultureInfo.InvariantCulture, "{0} diagnostics variable", _name);
            }
        }

        public VarDeclarationScope Scope
        {
            get { return VarDeclarationScope.Global; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public static GvlVarDeclaration ExtractVarDeclaration(string declaration, string varName)
        {
            // The variable name is inserted into the pattern as regex text, not literal text, and
            // nothing anchors what comes before it. A declaration such as "DG_X AT %QB4 : BYTE;"
            // then gives group 2 the value "%QB4" and group 3 the value "BYTE".
            string regex = string.Format(CultureInfo.InvariantCulture, VarDeclRegex, varName);
            Match m = Regex.Match(declaration, regex, RegexOptions.IgnoreCase);
            if (m.Success)
            {
                // When the AT part is absent, group 2 is an empty string, so Address becomes empty
                // rather than null.
                return new GvlVarDeclaration(varName) { Address = m.Groups[2].Value, Type = m.Groups[3].Value };
            }
            return null;
        }

        /// <summary>
        /// Check if declaration exist in GVL
        /// </summary>
        /// <returns>True if exist</returns>
        public static bool ExistDeclaration(string declaration, string varName)
        {
            string regex = string.Format(CultureInfo.InvariantCulture, VarDeclRegex, varName);
            Match m = Regex.Match(declaration, regex, RegexOptions.IgnoreCase);
            return m.Success;
        }

        public static string GetVarName(string name)
        {
            // Only spaces are replaced; other characters pass through unchanged into the name.
            return string.Format(CultureInfo.InvariantCulture, VarNameFormatString, name.Replace(' ', '_'));
        }
    }
}
