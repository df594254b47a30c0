/*
 * Keeps a static table of eight mappings. Each mapping pairs a member name in the element with a
 * generated temporary variable name and a data type taken from the library identifiers. The static
 * constructor builds the table and subscribes to the identifiers-changed event, so the table is
 * rebuilt whenever the identifiers change. OMITTABLE_VARIABLES is derived from the same table on
 * every rebuild: one "Template."-prefixed entry per mapping plus two cell entries. Both arrays are
 * replaced as a whole rather than edited.
 */
using System;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualElem;
namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    internal sealed class VariableInitializationMapping
    {
        /// <summary>
        /// Reassigned by each FillMapping call; code that kept a reference to an earlier array
        /// keeps seeing the old mappings.
        /// </summary>
        internal static VariableInitializationMapping[] MAPPINGS;
        /// <summary>
        /// Its length is MAPPINGS.Length + 2, which is ten entries with the eight mappings built
        /// here.
        /// </summary>
        internal static string[] OMITTABLE_VARIABLES;

        /// <summary>
        /// Builds each mapping once from one ILibraryIdentifiers instance and exposes them as
        /// properties. FillMapping then gathers them into MAPPINGS in a fixed order.
        /// </summary>
        private class AllVariableInitializationMappings
        {
            private VariableInitializationMapping _dynamicColors;
            private VariableInitializationMapping _dynamicFonts;
            private VariableInitializationMapping _dynamicLook;
            private VariableInitializationMapping _dynamicState;
            private VariableInitializationMapping _dynamicTextList;
            private VariableInitializationMapping _dynamicText;
            private VariableInitializationMapping _dynamicTooltip;
            private VariableInitializationMapping _dynamicDeactivateInput;

            public AllVariableInitializationMappings(ILibraryIdentifiers idents)
            {
                System.Diagnostics.Debug.Assert(idents != null);

                this._dynamicColors = 
                    new VariableInitializationMapping(
                        "m_pColorVariables",
                        "mTempAnalyzeColorVars",
                        idents.AnimationIdentifiers.VisuFbAnalyzeColorVars);

                this._dynamicFonts = 
                    new VariableInitializationMapping(
                        "m_pTextPropChanges",
                        "mTempAnalyzeTextPropertyVars",
                        idents.AnimationIdentifiers.VisuFbAnalyzeTextPropertyVars);

                this._dynamicLook = 
                    new VariableInitializationMapping(
                        "m_pLookVariables",
                        "mTempAnalyzeLookVars",
                        idents.AnimationIdentifiers.VisuFbAnalyzeLookVars);

                this._dynamicState = 
                    new VariableInitializationMapping(
                        "m_pStateVariables",
                        "mTempAnalyzeStateVars",
                        idents.AnimationIdentifiers.VisuFbAnalyzeStateVars);

                this._dynamicTextList = 
                    new VariableInitializationMapping(
                        "m_pDynamicText",
                        "mTempStructDynamicTexts",
                        idents.VisuStructDynamicTexts);

                this._dynamicText = 
                    new VariableInitializationMapping(
                        "m_pTextChanges",
                        "mTempAnalyzeTextVar",
                        idents.AnimationIdentifiers.VisuFbAnalyzeTextVars);

                this._dynamicTooltip = 
                    new VariableInitializationMapping(
                        "m_pInputHandler",
                        "mTempInputHandler",
                        "Visu TODO @@ OFFEN");

                // Uses the same element member as _dynamicState but a different generated
                // variable. MAPPINGS therefore holds m_pStateVariables twice, and
                // "Template.m_pStateVariables" appears twice in OMITTABLE_VARIABLES.
                this._dynamicDeactivateInput = 
                    new VariableInitializationMapping(
                        "m_pStateVariables", 
                        "mTempAnalyzeStateVarsInp", 
                        idents.AnimationIdentifiers.VisuFbAnalyzeStateVars);
            }

            public VariableInitializationMapping DynamicColors
            {
                get
                {
                    return this._dynamicColors;
                }
            }

            public VariableInitializationMapping DynamicFonts
            {
                get
                {
                    return this._dynamicFonts;
                }
            }

            public VariableInitializationMapping DynamicLook
            {
                get
                {
                    return this._dynamicLook;
                }
            }

            public VariableInitializationMapping DynamicState
            {
                get
                {
                    return this._dynamicState;
                }
            }

            public VariableInitializationMapping DynamicTextList
            {
                get
                {
                    return this._dynamicTextList;
                }
            }

            public VariableInitializationMapping DynamicText
            {
                get
                {
                    return this._dynamicText;
                }
            }

            public VariableInitializationMapping DynamicTooltip
            {
                get
                {
                    return this._dynamicTooltip;
                }
            }

            public VariableInitializationMapping DynamicDeactivateInput
            {
                get
                {
                    return this._dynamicDeactivateInput;
                }
            }
        }

        #region // ---------------------------------------------------------------- fields

        private string _variableST;
        private string _variableGenerated;
        private string _dataType;

        #endregion // // ---------------------------------------------- fields
        /// <summary>
        /// Runs once, before the type's first use. It subscribes first, then fills the arrays, so
        /// both are populated before any static field is read.
        /// </summary>
        static VariableInitializationMapping()
        {
            LibraryIdentifiersFactory.LibraryIdentifersChanged += OnLibraryIdentifiersChanged;
            FillMapping();
        }

        private static void OnLibraryIdentifiersChanged(Object sender, System.EventArgs e)
        {
            FillMapping();
        }

        private static void FillMapping()
        {
            // Each call fetches a fresh identifier set from the factory, so a change event leads
            // to new data types in every mapping.
            ILibraryIdentifiers idents = LibraryIdentifiersFactory.CreateLibraryIdentifiers(null);
            System.Diagnostics.Debug.Assert(idents != null);
            AllVariableInitializationMappings mappings = new AllVariableInitializationMappings(idents);

            MAPPINGS = new VariableInitializationMapping[]
            {
                mappings.DynamicColors,
                mappings.DynamicFonts,
                mappings.DynamicLook,
                mappings.DynamicState,
                mappings.DynamicTextList,
                mappings.DynamicText,
                mappings.DynamicTooltip,
                mappings.DynamicDeactivateInput
            };

            // The two extra slots hold the cell entries added after the mapping loop.
            OMITTABLE_VARIABLES = new string[MAPPINGS.Length + 2];
            System.Text.StringBuilder stb = null;

            // i is declared outside the loop so that, after the loop, it equals MAPPINGS.Length,
            // the first slot left for the cell entries.
            int i = 0;
            for (i = 0; i < MAPPINGS.Length; i++)
            {
                stb = new System.Text.StringBuilder();
                stb.Append("Template.").Append(MAPPINGS[i]._variableST);
                OMITTABLE_VARIABLES[i] = stb.ToString();
            }

            // adding text dynamics for cells
            for (int j = 0; j <= 1; j++)
            {
                // Produces "m_arrCells..[0].m_pInputHandler" and "m_arrCells..[1].m_pInputHandler"
                // in the last two slots.
                stb = new System.Text.StringBuilder();
                stb.Append(string.Format("m_arrCells..[{0}].", j));
                stb.Append(mappings.DynamicTooltip._variableST);
                OMITTABLE_VARIABLES[i + j] = stb.ToString();
            }
        }

        /// <summary>
        /// The constructor is private, so instances only come from
        /// AllVariableInitializationMappings.
        /// </summary>
        private VariableInitializationMapping(string sVariableST, string sVariableGenerated, string sDataType)
        {
            this._variableST = sVariableST;
            this._variableGenerated = sVariableGenerated;
            this._dataType = sDataType;
        }

        internal string variableST
        {
            get
            {
                return _variableST;
            }
        }

        internal string variableGenerated
        {
            get
            {
                return _variableGenerated;
            }
        }

        internal string dataType
        {
            get
            {
                return _dataType;
            }
        }
    }
}
