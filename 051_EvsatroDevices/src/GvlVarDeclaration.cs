using System;
using System.Text.RegularExpressions;
using _3S.ElreVia.VarDeclObject;
using System.Linq;
using System.Globalization;

#pragma warning disable 1591 // disables warnings about missing XML documentation

namespace Evsatro.Devices
{
  /// <summary>
  /// Describes a variable declaration for the global variables list applying to the addressing of diagnostics variables.
  /// </summary>
  public class GvlVarDeclaration : IVarDeclaration
  {
    /// <summary>
    /// Diagnostics variable names are the device name with the DG_ prefix; see GetVarName.
    /// </summary>
    private const string VarNameFormatString = "DG_{0}";
    private const string VarDeclRegex = @"{0}\s+(AT\s+(%Q[WBX][0-9.]+)\s*)?:\s*([a-z0-9_]+);";

    #region Variables

    private string _address;
    private string _comment;
    private string _initValue;
    private string _name;
    private string _type;
    private VarDeclarationFlags _flags;

    #endregion

    #region Constructor

    /// <summary>
    /// Default GVL declaration constructor.
    /// </summary>
    public GvlVarDeclaration()
    {
      // The other strings stay null until they are set. Comment is filled whenever Name is set.
      _type = string.Empty;
      _flags = VarDeclarationFlags.None;
    }

    /// <summary>
    /// Creates a Gvl declaration with the given name.
    /// </summary>
    /// <param name="name"></param>
    public GvlVarDeclaration(string name)
      : this()
    {
      Name = name;
    }

    #endregion

    #region Members

    /// <summary>
    /// Gets or sets the variable address.
    /// </summary>
    public string Address
    {
      get { return _address; }
      set { _address = value; }
    }

    /// <summary>
    /// Gets or sets the variable comment.
    /// </summary>
    public string Comment
    {
      get { return _comment; }
      set { _comment = value; }
    }

    /// <summary>
    /// Gets or sets the variable flags.
    /// </summary>
    public VarDeclarationFlags Flags
    {
      get { return _flags; }
      set { _flags = value; }
    }

    /// <summary>
    /// Gets or sets the variable initialization value.
    /// </summary>
    public string InitValue
    {
      get { return _initValue; }
      set { _initValue = value; }
    }

    /// <summary>
    /// Gets or sets the variable name.
    /// </summary>
    public string Name
    {
      get { return _name; }
      set 
      { 
        _name = value;
        // Every Name assignment overwrites Comment, so a custom Comment must be set after Name.
        _comment = string.Format(CultureInfo.InvariantCulture, "{0} diagnostics variable", _name);
      }
    }

    /// <summary>
    /// Gets the variable declaration scope (always <c>VarDeclarationScope.Global</c>).
    /// </summary>
    public VarDeclarationScope Scope
    {
      get { return VarDeclarationScope.Global; }
    }

    /// <summary>
    /// Gets or sets the variable type.
    /// </summary>
    public string Type
    {
      get { return _type; }
      set { _type = value; }
    }

    #endregion

    #region Privates

    /// <summary>
    /// Extracts a variable declaration from the global variables list text using regular expressions.
    /// </summary>
    /// <param name="declaration">Global variables list text</param>
    /// <param name="varName">Variable name</param>
    /// <returns>A GvlVarDeclaration with the information of the desired variable; <c>null</c> if the variable could not be found at the declaration.</returns>
    public static GvlVarDeclaration ExtractVarDeclaration(string declaration, string varName)
    {
      // Group 1 is the whole optional AT clause, group 2 is the address alone, and group 3 is the
      // type. The type must be a single word of letters, digits and underscores; IgnoreCase lets
      // upper case match.
      string variableRegexPattern = "{0}\\s+(AT\\s+(%Q[WBX][0-9.]+)\\s*)?:\\s*([a-z0-9_]+);";
      string pattern = string.Format(CultureInfo.InvariantCulture, variableRegexPattern, varName);

      // varName is inserted as regex text without escaping. Only the first match counts.
      Match m = Regex.Match(declaration, pattern, RegexOptions.IgnoreCase);
      if (m.Success)
      {
        // Example: "DG_CPU AT %QB100 : T_DIAG;" gives Address "%QB100" (group 2, the bare
        // address) and Type "T_DIAG". Without an AT clause, Address is an empty
        // string, not null.
        var ret = new GvlVarDeclaration(varName) { Address = m.Groups[2].Value,
                                                     Type = m.Groups[3].Value
                                                   };
        return ret;
      }
      return null;
    }

    /// <summary>
    /// Checks whether a variable declaration exists at the given global variables list text using regular expressions.
    /// </summary>
    /// <param name="declaration">Global variables list text</param>
    /// <param name="varName">Variable name</param>
    /// <returns><c>true</c> if the variable exists; <c>false</c> otherwise.</returns>
    public static bool ExistDeclaration(string declaration, string varName)
    {
      // Same pattern as in ExtractVarDeclaration. Both must change together so they agree on what
      // counts as a declaration.
      string variableRegexPattern = "{0}\\s+(AT\\s+(%Q[WBX][0-9.]+)\\s*)?:\\s*([a-z0-9_]+);";
      string pattern = string.Format(CultureInfo.InvariantCulture, variableRegexPattern, varName);

      return Regex.Match(declaration, pattern, RegexOptions.IgnoreCase).Success;
    }

    /// <summary>
    /// Generates the diagnostics variable name depending on the given device/channel/module name.
    /// </summary>
    /// <param name="name">Device/module/channel name</param>
    /// <returns>A string containing the diagnostics variable name.</returns>
    public static string GetVarName(string name)
    {
      // Spaces become underscores, so "Rack 1" gives "DG_Rack_1". Other characters pass through
      // unchanged, and a null name throws NullReferenceException.
      return string.Format(CultureInfo.InvariantCulture, VarNameFormatString, name.Replace(' ', '_'));
    }

    #endregion
  }
}

#pragma warning restore 1591 // restores warnings about missing XML documentation
