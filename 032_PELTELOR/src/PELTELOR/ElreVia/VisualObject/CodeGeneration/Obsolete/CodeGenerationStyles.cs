/*
 * Generates the IEC global variable block that declares the visualization style named in the visu
 * manager's view settings. The constructor resolves the style name through the styles repository
 * and keeps any lookup exception's message rather than throwing. InitializeCodeGen runs once on
 * first use and builds four things in parallel: key string declarations, font variable
 * declarations, array element initializers and named constants. DeclareNamedObjects and the
 * GVLDeclaration property both call it, so either can run first. DeclareStyleFBVariables hands the
 * cached VAR_GLOBAL text to the declaration helper, and StyleTypeHelper turns each entry into its
 * enum member, value field and literal.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
    /// <summary>
    /// Class that helps to generate code for visualization styles
    /// </summary>
    internal class CodeGenerationStyles
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vmo">Visu manager object with style settings</param>
        /// <param name="idents">Identifiers for compiled libraries</param>
        internal CodeGenerationStyles(IVisualManagerObject vmo, ILibraryIdentifiers idents)
        {
            Debug.Assert(vmo != null, "vmo != null");
            Debug.Assert(idents != null, "idents != null");

            // The view settings must implement IVisualManagerViewSettings5, because the style name
            // is read from that interface on the next lines.
            IVisualManagerViewSettings5 viewSettings = vmo.ViewSettings as IVisualManagerViewSettings5;
            Debug.Assert(viewSettings != null, "viewSettings != null");

            _vmo = vmo;
            _stReferencedStyle = viewSettings.VisualizationStyle;
            _idents = idents;

            // Without a referenced style name, _style stays null and GVLDeclaration yields an
            // empty string.
            if (_stReferencedStyle != null)
            {
                try
                {
                    _style = APEnvironment.VisualizationStylesRepository.FindStyle(_stReferencedStyle);
                }
                catch (Exception ex)
                {
                    _stFatalError = ex.Message;
                }
            }
        }

        /// <summary>
        /// Declare variables for visualization styles function block
        /// </summary>
        /// <param name="dh">Declaration helper</param>
        internal void DeclareStyleFBVariables(DeclarationHelper dh)
        {
            Debug.Assert(dh != null, "dh != null");
            // The helper must not already carry additional declarations, because the assignment
            // below replaces them.
            Debug.Assert(String.IsNullOrEmpty(dh.AdditionalDeclarations), "string.IsNullOrEmpty(dhTheVisu.AdditionalDeclarations)");

            dh.InvalidatePrefix(StyleEntryKeyPrefix);
            dh.InvalidatePrefix(FontVarPrefix);
            dh.InvalidateVarName(StyleEntriesArray);
            dh.InvalidateVarName(StyleFBInst);

            // Reading the property runs InitializeCodeGen and builds and caches the whole
            // declaration text.
            dh.AdditionalDeclarations = GVLDeclaration;
        }

        /// <summary>
        /// Declare variables for named objects
        /// </summary>
        /// <param name="dh">Declaration helper</param>
        internal void DeclareNamedObjects(DeclarationHelper dh)
        {
            Debug.Assert(dh != null, "dh != null");
            // With no resolved style, nothing is initialized and no named objects are added.
            InitializeCodeGen();

            if (_style != null)
            {
                Debug.Assert(_namedObjects != null, "_namedObjects != null");
                dh.QualifiedOnly = true;
                dh.AddVariables(_namedObjects);
            }
        }

        /// <summary>
        /// Declaration of variables for visualization styles library code
        /// </summary>
        private void InitializeCodeGen()
        {
            // Runs at most once. When no style is resolved, the lists stay null, which is why
            // FillStyleDeclaration is only reached with a non-null _style.
            if (_bInitialized || _style == null)
                return;

            _keyDecls = new List<string>(_style.StyleEntries.Count);
            _fontDecls = new List<string>();
            _entryDecls = new List<string>(_style.StyleEntries.Count);
            _namedObjects = new List<VarInfo>();

            Version curVisuLibVersion = Utilities.GetCurrentVisuElemsVersion();

            // requirements transmittet by style
            IVisualizationStyle2 style2 = _style as IVisualizationStyle2;
            if (style2 != null && style2.OptionalRequiredVisuLibraryVersion != null)
            {
                Version requiredVersion = style2.OptionalRequiredVisuLibraryVersion;
                // A current library version that is unknown (null) or lower than the one the style
                // requires adds a BOOL flag variable, and FillStyleDeclaration later emits it
                // after the style declarations.
                if (curVisuLibVersion == null || curVisuLibVersion < requiredVersion)
                {
                    _warningDecls = new List<string>();
                    _warningDecls.Add(string.Format("{0} : BOOL;", StyleEntryKeyPrefix + "VisuProfileVersionDontMatch"));
                }
            }

            // The entries are sorted by key, so the generated indices and array order do not
            // depend on the repository's enumeration order.
            ICollection<IVisualizationStyleEntry> entries = GetSortedStyleEntries(_style);

            // Counts only the entries that are emitted, so skipped entries leave no gap: key
            // variable N, array element N and the array bounds stay aligned.
            int nCurEntryIndex = 0;
            foreach (IVisualizationStyleEntry entry in entries)
            {
                // Entries of type ReferenceWithGuid produce no key, no array element and no named
                // object.
                if (entry.Type == VisualizationStyleEntryType.ReferenceWithGuid)
                {
                    continue;
                }
                _keyDecls.Add(string.Format("{0}{1} : STRING({2}) := '{3}';", SimpleVarsAttribute, StringVar(nCurEntryIndex), entry.Key.Length, entry.Key));

                // Non-font entries keep -1, and StyleTypeHelper asserts that a Font entry gets a
                // real index.
                int iFontVarIndex = -1;
                if (entry.Type == VisualizationStyleEntryType.Font)
                {
                    // Font variables are numbered by their position among fonts only. For example,
                    // the second font gets g__VisuStyle__Font__1 whatever its entry index is.
                    iFontVarIndex = _fontDecls.Count;
                    string stValue = GetFontInitValue((IVisualizationStyleFont)entry.Value);
                    _fontDecls.Add(string.Format("{0}{1} : {2} := {3};", SimpleVarsAttribute, FontVar(iFontVarIndex), _idents.VisuStructFont, stValue));
                    AddNamedObject(StylesNamedObjectsHelper.GetNamedObjectIdentifier(entry.Key, false), _idents.VisuStructFont, stValue);
                }
                StyleTypeHelper sth = new StyleTypeHelper(entry, _idents, iFontVarIndex);

                // Each element points to its key string with ADR and sets the union member chosen
                // by StyleTypeHelper. For a font, that member holds the address of the font
                // variable declared above.
                _entryDecls.Add(string.Format("( pstKey := ADR({0}), styleType := {1}, styleValue := ({2} := {3}) )", StringVar(nCurEntryIndex), sth.Type, sth.ValueComponent, sth.Value));

                // Colors also become a DWORD named constant that carries the same hex literal as
                // the array element.
                if (entry.Type == VisualizationStyleEntryType.Color)
                {
                    AddNamedObject(StylesNamedObjectsHelper.GetNamedObjectIdentifier(entry.Key, false), "DWORD", sth.Value);
                }

                nCurEntryIndex++;
            }

            _bInitialized = true;
        }

        /// <summary>
        /// Adds a named object variable
        /// </summary>
        /// <param name="stVarName">Name of variable</param>
        /// <param name="stType">Type name of variable</param>
        /// <param name="stInitValue">Initial value</param>
        private void AddNamedObject(string stVarName, string stType, string stInitValue)
        {
            Debug.Assert(stVarName != null, "stVarName != null");
            Debug.Assert(stType != null, "stType != null");
            Debug.Assert(stInitValue != null, "stInitValue != null");

            VarInfo vi = VarInfo.Create();
            // Named objects are declared as global constants whose initial value is the same
            // literal used in the style array.
            vi.vartype = Operator.VAR_GLOBAL_CONSTANT;
            vi.name = stVarName;
            vi.type = stType;
            vi.InitValueString = stInitValue;
            vi.constant = true;

            _namedObjects.Add(vi);
        }

        /// <summary>
        /// GVL for visu styles definition code
        /// </summary>
        private string GVLDeclaration
        {
            get
            {
                InitializeCodeGen();

                // The text is built once and returned from the cache on every later read.
                if (_stDeclararation != null)
                    return _stDeclararation;

                if (_stReferencedStyle == null)
                {
                    _stDeclararation = string.Empty;
                    return _stDeclararation;
                }

                StringBuilder sb = new StringBuilder();

                VisualSourcePosition sp = new VisualSourcePosition();
                sp.IsVisuManagerGeneralPosition = true;
                sp.VisuManagerGeneralPosition = 1;
                sb.AppendLine(sp.PositionPragma);

                sb.AppendLine("VAR_GLOBAL");
                if (_stFatalError == null)
                {
                    if (_style != null)
                    {
                        FillStyleDeclaration(sb);
                    }
                    else
                    {
                        string stError = string.Format(Strings.VisualStyleNotInstalled, Utilities.MaskIecEscapeCharacters(_stReferencedStyle));
                        sb.AppendLine(string.Format("{{warning '{0}' show_compile}}", stError));
                    }
                }
                else
                {
                    sb.AppendLine(
                        string.Format("{{error 'Internal error during generating styles code: {0}'}}", Utilities.MaskIecEscapeCharacters(_stFatalError)));
                }
                sb.AppendLine("END_VAR");

                _stDeclararation = sb.ToString();
                return _stDeclararation;
            }
        }

        private void FillStyleDeclaration(StringBuilder sb)
        {
            Debug.Assert(sb != null, "sb != null");
            Debug.Assert(_keyDecls != null, "_keyDecls != null");
            Debug.Assert(_entryDecls != null, "_entryDecls != null");
            Debug.Assert(_fontDecls != null, "_fontDecls != null");

            // Reserves roughly 300 characters per entry so the builder grows less often for large
            // styles.
            sb.EnsureCapacity(_keyDecls.Count * 300);

            // The key strings and font variables must come before the array, because its
            // initializers take their addresses.
            foreach (string stKeyDecl in _keyDecls)
            {
                sb.AppendLine(stKeyDecl);
            }

            foreach (string stFontDecl in _fontDecls)
            {
                sb.AppendLine(stFontDecl);
            }

            // The array upper bound is the count minus one; for example, 3 entries give
            // ARRAY[0..2]. With no entries the array is skipped and the instance is initialized
            // with a zero pointer and count.
            if (_keyDecls.Count > 0)
            {
                sb.AppendLine(string.Format(
                    "{0}{1} : ARRAY[0..{2}] OF {3} := [",
                    PointerVarsAttributes,
                    StyleEntriesArray + "",
                    _keyDecls.Count - 1,
                    _idents.VisuStruct_StyleEntry));

                bool bFirst = true;
                foreach (string stEntryDecl in _entryDecls)
                {
                    // A comma goes before every element except the first, so the list has no
                    // trailing comma.
                    if (!bFirst)
                        sb.Append(",");
                    bFirst = false;

                    sb.AppendLine(stEntryDecl);
                }

                sb.AppendLine("];");

                // The instance receives the array address and element count. Key and entry
                // declarations are added in pairs, so both counts match.
                sb.AppendLine(string.Format(
                    "{0}{1} : {2} := (_aValues := ADR({3}), _iValueCount := {4});",
                    PointerVarsAttributes,
                    StyleFBInst,
                    _idents.VisualizationStyle,
                    StyleEntriesArray + "",
                    _keyDecls.Count));
            }
            else
            {
                // This literal name equals StyleFBInst, so the instance has the same name whether
                // or not the style has entries.
                sb.AppendLine(string.Format("{0}g__VisuStyle__Inst : {1} := (_aValues := 0, _iValueCount := 0);", PointerVarsAttributes, _idents.VisualizationStyle));
            }

            if (_warningDecls != null)
            {
                foreach (string decl in _warningDecls)
                {
                    sb.AppendLine(decl);
                }
            }
        }

        private string PointerVarsAttributes
        {
            get
            {
                return string.Format(
                    "{{attribute '{0}'}}",
                    CompileAttributes.ATTRIBUTE_INIT_ON_ONLCHANGE);
            }
        }

        /// <summary>
        /// Prefixes the key string and font variable declarations.
        /// </summary>
        private string SimpleVarsAttribute
        {
            get
            {
                return string.Format(
                    "{{attribute '{0}'}}",
                    CompileAttributes.ATTRIBUTE_INIT_ON_ONLCHANGE);
            }
        }

        /// <summary>
        /// Serializes initial values of font during compile
        /// </summary>
        /// <param name="font">Font from style entry</param>
        /// <returns>Declaration initial value representation</returns>
        private string GetFontInitValue(IVisualizationStyleFont font)
        {
            Debug.Assert(font != null, "font != null");

            string stFlags = Utilities.ConvertFontStyle(font.Style);

            // Height takes the font size, Flags comes from the converted font style, and CharSet
            // is fixed at 0. For example, a font named "X" of size 12 gives (Name := 'X', Height
            // := 12, Flags := ..., CharSet := 0).
            return string.Format("(Name := '{0}', Height := {1}, Flags := {2}, CharSet := 0)", font.Name, font.Size, stFlags);
        }

        private static string StringVar(Int32 iIndex)
        {
            // For example, index 5 gives g__VisuStyle__Key__5. The format string has no
            // placeholders, so the concatenation passes through unchanged.
            return String.Format(StyleEntryKeyPrefix + iIndex.ToString());
        }

        private static string FontVar(Int32 iIndex)
        {
            return String.Format(FontVarPrefix + iIndex.ToString());
        }

        /// <summary>
        /// Copies and sorts all style entries
        /// </summary>
        /// <param name="style">Style to sort style entries from</param>
        /// <returns>Sorted list of style entries</returns>
        private static ICollection<IVisualizationStyleEntry> GetSortedStyleEntries(IVisualizationStyle style)
        {
            Debug.Assert(style != null, "style != null");

            // Sorts a copy, so the style's own collection keeps its order. The ordinal comparison
            // makes the order independent of culture.
            List<IVisualizationStyleEntry> entries = new List<IVisualizationStyleEntry>(style.StyleEntries);
            entries.Sort(delegate(IVisualizationStyleEntry entry1, IVisualizationStyleEntry entry2)
            {
                return string.Compare(entry1.Key, entry2.Key, StringComparison.Ordinal);
            });
            return entries;
        }

        #region StyleTypeHelper
        /// <summary>
        /// Maps one style entry to three strings: the qualified enum member naming its type, the
        /// union field that holds the value, and the IEC literal for that field.
        /// </summary>
        private class StyleTypeHelper
        {
            public StyleTypeHelper(IVisualizationStyleEntry styleEntry, ILibraryIdentifiers idents, int iFontIndex)
            {
                Debug.Assert(styleEntry != null, "styleEntry != null");
                Debug.Assert(idents != null, "idents != null");

                string stSuffix = null;
                switch (styleEntry.Type)
                {
                    case VisualizationStyleEntryType.Color:
                        {
                            stSuffix = "StyleColor"; 
                            _stValueComponent = "udiValue";
                            // ToArgb keeps alpha in the top byte, so opaque red gives 16#FFFF0000.
                            _stValue = string.Format("16#{0:X}", (uint)((Color)styleEntry.Value).ToArgb());
                            break;
                        }
                    case VisualizationStyleEntryType.UnsignedInt:
                        {
                            stSuffix = "StyleUDINT";
                            _stValueComponent = "udiValue";
                            // The value must be boxed as uint. Any other boxed numeric type fails
                            // this unboxing cast.
                            _stValue = ((uint)styleEntry.Value).ToString();
                            break;
                        }
                    case VisualizationStyleEntryType.Int:
                        {
                            stSuffix = "StyleDINT";
                            _stValueComponent = "diValue";
                            _stValue = ((int)styleEntry.Value).ToString();
                            break;
                        }
                    case VisualizationStyleEntryType.String:
                        {
                            stSuffix = "StyleString";
                            _stValueComponent = "pstrValue";
                            // The string value is embedded between quotes with IEC escape characters masked.
                            _stValue = string.Format("ADR('{0}')", Utilities.MaskIecEscapeCharacters(Convert.ToString(styleEntry.Value)));
                            break;
                        }
                    case VisualizationStyleEntryType.Font:
                        {
                            Debug.Assert(iFontIndex != -1, "iFontIndex != -1");
                            stSuffix = "StyleFont";
                            _stValueComponent = "pFont";
                            // Refers to the font variable generated for the same entry, so this
                            // relies on the font index computed in InitializeCodeGen.
                            _stValue = string.Format("ADR({0})", CodeGenerationStyles.FontVar(iFontIndex));
                            break;
                        }
                    default:
                        {
                            Debug.Fail("Unexpected type of style value: " + styleEntry.Type);
                            // Any other entry type throws out of InitializeCodeGen before
                            // _bInitialized is set, so the lists are left partly filled and are
                            // rebuilt on the next call.
                            throw new InvalidOperationException("Unexpected type of style value: " + styleEntry.Type);
                        }
                }
                Debug.Assert(stSuffix != null, "stSuffix != null");
                // Qualifies the suffix with the library's enum name, for example
                // <enum>.StyleColor.
                _stType = string.Format("{0}.{1}", idents.VisuEnum_StyleEntryType, stSuffix);

            }

            public string Type
            {
                get { return _stType; }
            }

            public string ValueComponent
            {
                get { return _stValueComponent; }
            }

            public string Value
            {
                get { return _stValue; }
            }

            private string _stType;
            private string _stValueComponent;
            private string _stValue;
        }
        #endregion StyleTypeHelper

        #region fields

        private IVisualManagerObject _vmo;

        private string _stReferencedStyle;
        private ILibraryIdentifiers _idents;
        private IVisualizationStyle _style;
        private string _stFatalError;

        /// <summary>
        /// Caches the text returned by GVLDeclaration: null until first built, and empty when no
        /// style is referenced.
        /// </summary>
        private string _stDeclararation;

        #region variables of library code
        private bool _bInitialized;

        /// <summary>
        /// The key and entry lists grow in step, so index N of both describes the same style entry.
        /// </summary>
        private List<string> _keyDecls;
        private List<string> _fontDecls;
        private List<string> _entryDecls;
        private List<VarInfo> _namedObjects;
        /// <summary>
        /// Stays null unless the required-version check in InitializeCodeGen adds the flag
        /// declaration.
        /// </summary>
        private List<string> _warningDecls;

        #endregion variables of library code

        #region constants

        #region variable accessors
        /// <summary>
        /// These prefixes and names are the generated global identifiers, and
        /// DeclareStyleFBVariables registers them with the declaration helper.
        /// </summary>
        const string StyleEntryKeyPrefix = "g__VisuStyle__Key__";
        const string FontVarPrefix = "g__VisuStyle__Font__";
        const string StyleEntriesArray = "g__VisuStyle__EntriesArray";
        const string StyleFBInst = "g__VisuStyle__Inst";
        #endregion variable accessors

        #endregion constants

        #endregion fields
    }
}
