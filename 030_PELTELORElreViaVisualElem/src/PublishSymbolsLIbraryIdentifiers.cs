/*
 * Supplies the plain, unqualified names of library symbols for generated code. Each property
 * returns a fixed literal, and the nested groups (input tags, version variables, trace, table,
 * alarm table, element info, animation, interface ids, interfaces) are objects of private classes
 * that return literals of their own. NamespacePrefixedLibraryIdentifiers keeps an instance of this
 * class as its base and places its prefix before these names, so changing a literal here changes
 * both sets. LibraryIdentifiersFactory returns this set directly when its compiler version check
 * fails.
 */
using System;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Impementation of the ILibraryIdentifiers interface for
    /// the old publish symbols handling
    /// </summary>
    internal class PublishSymbolsLibraryIdentifiers : ILibraryIdentifiers
    {
        /// <summary>
        /// Created once per instance by the field initializer. The getter returns this same group
        /// object on every read.
        /// </summary>
        private ILibraryInputTagIdentifiers _inputTagIdentifiers = new InputTagIdentifiersImpl();
        /// <summary>
        /// Gets the input tag identifiers.
        /// </summary>
        /// <value>The input tag identifiers.</value>
        public ILibraryInputTagIdentifiers InputTagIdentifiers
        {
            get { return _inputTagIdentifiers; }
        }

        /// <summary>
        /// Same lifetime as the input tag group: one object per instance, created before any
        /// constructor code runs.
        /// </summary>
        private ILibraryVersionVariables _versionIdents = new VersionIdentifiersImpl();
        /// <summary>
        /// Gets the version identifiers.
        /// </summary>
        /// <value>The version identifiers.</value>
        public ILibraryVersionVariables VersionIdentifiers
        {
            get { return _versionIdents; }
        }

        /// <summary>
        /// Name of VisuStructClientData structure
        /// </summary>
        public string VisuStructClientData
        {
            // Each name here is the symbol as written without a namespace. The prefixed set reuses
            // it, turning it into "VisuElems.VisuStructClientData", for example.
            get { return "VisuStructClientData"; }
        }

        /// <summary>
        /// Name of IVisualisationDialog interface
        /// </summary>
        public string IVisualisationDialog
        {
            // Spelled with "isa". The Interfaces group returns this property for its
            // IVisualizationDialog, so both routes give the same string.
            get { return "IVisualisationDialog"; }
        }

        /// <summary>
        /// Name of IDialogManager interface
        /// </summary>
        public string IDialogManager
        {
            // Interfaces.IDialogManager also returns this property, so the two names always agree.
            get { return "IDialogManager"; }
        }

        /// <summary>
        /// Name of IDialogManagerSupportsCallingElement interface
        /// </summary>
        public string IDialogManagerSupportsCallingElement
        {
            get { return "IDialogManagerSupportsCallingElement"; }
        }

        /// <summary>
        /// Name of IFrameManager interface
        /// </summary>
        /// <value>The I frame manager.</value>
        public string IFrameManager
        {
            get { return "IFrameManager"; }
        }

        /// <summary>
        /// Name of Visu_InternCommandParameters structure
        /// </summary>
        public string Visu_InternCommandParameters
        {
            get { return "Visu_InternCommandParameters"; }
        }

        /// <summary>
        /// Name of Visu_FctInvalidateAll function
        /// </summary>
        public string Visu_FctInvalidateAll
        {
            get { return "Visu_FctInvalidateAll"; }
        }

        /// <summary>
        /// Name of Visu_FctSetByteFlag function
        /// </summary>
        public string Visu_FctSetByteFlag
        {
            get { return "Visu_FctSetByteFlag"; }
        }

        /// <summary>
        /// Name of Visu_InputFlags variable
        /// </summary>
        public string Visu_InputFlags
        {
            // Gives the plain variable name. The prefixed set turns it into
            // "VisuElems.Visu_InputFlags".
            get { return "Visu_InputFlags"; }
        }

        #region Visu_ManagerInterfaces
        /// <summary>
        /// Name of g_InternCommandManager instance
        /// </summary>
        public string InternCommandManagerInst { get { return "g_InternCommandManager"; } }

        /// <summary>
        /// Name of the VisuManager instance
        /// </summary>
        public string VisuManagerItf { get { return "g_VisuManager"; } }

        /// <summary>
        /// Name of Visu_StateFlags variable
        /// </summary>
        public string Visu_StateFlags
        {
            get { return "Visu_StateFlags"; }
        }

        /// <summary>
        /// Name of Visu_DialogResult structure
        /// </summary>
        public string Visu_DialogResult
        {
            get { return "Visu_DialogResult"; }
        }

        #endregion

        /// <summary>
        /// Name of the EditBoxSuccess constant
        /// </summary>
        /// <value>The edit box success.</value>
        public string EditBoxSuccess
        {
            // Unlike most names, this one is a member access on Visu_Constants. The prefixed set
            // places its prefix before the whole expression, giving
            // "VisuElems.Visu_Constants.EDITBOX_SUCCESS".
            get { return "Visu_Constants.EDITBOX_SUCCESS"; }
        }

        #region specific library functions
        /// <summary>
        /// Name of function Visu_SetLrealEditBoxInputMax
        /// </summary>
        public string Visu_FctSetLrealEditBoxInputMax
        {
            get { return "Visu_FctSetLrealEditBoxInputMax"; }
        }

        /// <summary>
        /// Name of function Visu_SetLrealEditBoxInputMin
        /// </summary>
        public string Visu_FctSetLrealEditBoxInputMin
        {
            get { return "Visu_FctSetLrealEditBoxInputMin"; }
        }

        /// <summary>
        /// Name of function Visu_FctLogoutUser
        /// </summary>
        /// <value>The visu_ fct logout user.</value>
        public string Visu_FctLogoutUser
        {
            // Returns the function name unchanged. The property name and the literal are the same
            // here.
            get { return "Visu_FctLogoutUser"; }
        }

        /// <summary>
        /// Name of VisuStructSimpleRectangle
        /// </summary>
        public string VisuStructSimpleRectangle
        {
            get { return "VisuStructSimpleRectangle"; }
        }

        /// <summary>
        /// Name of VisuHandleInputEditboxOrDialog1
        /// </summary>
        public string VisuHandleInputEditboxOrDialog1
        {
            get { return "VisuHandleInputEditboxOrDialog1"; }
        }

        /// <summary>
        /// Name of VisuHandleInputEditboxOrDialog2
        /// </summary>
        public string VisuHandleInputEditboxOrDialog2
        {
            get { return "VisuHandleInputEditboxOrDialog2"; }
        }

        /// <summary>
        /// Name of VisuHandleInputEditboxOrDialog4
        /// </summary>
        public string VisuHandleInputEditboxOrDialog4
        {
            // Third of the three input handling names, each of which differs only in its trailing
            // digit.
            get { return "VisuHandleInputEditboxOrDialog4"; }
        }
        #endregion

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any two instances of this class are equal, since every instance returns the same
            // literals. An instance of another class, including the prefixed set, gives false, and
            // so does null. When the factory creates this set twice in a row, Equals is therefore
            // true and no change event is raised.
            if (!(obj is PublishSymbolsLibraryIdentifiers))
            {
                return false;
            }
            return true; //only one impl. instance available 
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region inner impl classes
        /// <summary>
        /// Implementation of the interface
        /// </summary>
        private class InputTagIdentifiersImpl : ILibraryInputTagIdentifiers
        {

            #region ILibraryInputTagIdentifiers Members

            /// <summary>
            /// Gets the execute application on client.
            /// </summary>
            /// <value>The execute application on client.</value>
            public string ExecuteApplicationOnClient
            {
                // The input tag names are upper-case constants that are not derived from the
                // property names. The prefixed set turns this one into
                // "VisuElems.VISU_ITC_TAG_EXECUTEAPPLICATION_CLIENT".
                get { return "VISU_ITC_TAG_EXECUTEAPPLICATION_CLIENT"; }
            }

            /// <summary>
            /// Gets the execute application on PLC.
            /// </summary>
            /// <value>The execute application on PLC.</value>
            public string ExecuteApplicationOnPlc
            {
                get { return "VISU_ITC_TAG_EXECUTEAPPLICATION_PLC"; }
            }

            /// <summary>
            /// Gets the select recipe definition.
            /// </summary>
            /// <value>The select recipe definition.</value>
            public string SelectRecipeDefinition
            {
                get { return "VISU_ITC_TAG_SELECT_RECIPE_DEFINITION"; }
            }

            /// <summary>
            /// Gets the select recipe.
            /// </summary>
            /// <value>The select recipe.</value>
            public string SelectRecipe
            {
                get { return "VISU_ITC_TAG_SELECT_RECIPE"; }
            }

            /// <summary>
            /// Gets the read recipe.
            /// </summary>
            /// <value>The read recipe.</value>
            public string ReadRecipe
            {
                get { return "VISU_ITC_TAG_READ_RECIPE"; }
            }

            /// <summary>
            /// Gets the write recipe.
            /// </summary>
            /// <value>The write recipe.</value>
            public string WriteRecipe
            {
                get { return "VISU_ITC_TAG_WRITE_RECIPE"; }
            }

            /// <summary>
            /// Gets the load recipe.
            /// </summary>
            /// <value>The load recipe.</value>
            public string LoadRecipe
            {
                get { return "VISU_ITC_TAG_LOAD_RECIPE"; }
            }

            /// <summary>
            /// Gets the save recipe.
            /// </summary>
            /// <value>The save recipe.</value>
            public string SaveRecipe
            {
                get { return "VISU_ITC_TAG_SAVE_RECIPE"; }
            }

            /// <summary>
            /// Gets the create recipe.
            /// </summary>
            /// <value>The create recipe.</value>
            public string CreateRecipe
            {
                get { return "VISU_ITC_TAG_CREATE_RECIPE"; }
            }

            /// <summary>
            /// Gets the delete recipe.
            /// </summary>
            /// <value>The delete recipe.</value>
            public string DeleteRecipe
            {
                get { return "VISU_ITC_TAG_DELETE_RECIPE"; }
            }

            /// <summary>
            /// Gets the save recipe as.
            /// </summary>
            /// <value>The save recipe as.</value>
            public string SaveRecipeAs
            {
                // SaveRecipeAs maps to VISU_ITC_TAG_RECIPESAVEAS, not to a name with an underscore
                // between SAVE and AS. The same pattern holds for LoadRecipeFrom below.
                get { return "VISU_ITC_TAG_RECIPESAVEAS"; }
            }

            /// <summary>
            /// Gets the load recipe from.
            /// </summary>
            /// <value>The load recipe from.</value>
            public string LoadRecipeFrom
            {
                get { return "VISU_ITC_TAG_RECIPELOADFROM"; }
            }

            /// <summary>
            /// Gets the print.
            /// </summary>
            /// <value>The print.</value>
            public string Print
            {
                // Print maps to the tag name PRINTCOMMAND rather than PRINT.
                get { return "VISU_ITC_TAG_PRINTCOMMAND"; }
            }

            /// <summary>
            /// Gets the navigate URL.
            /// </summary>
            /// <value>The navigate URL.</value>
            public string NavigateURL
            {
                get { return "VISU_ITC_TAG_NAVIGATEURL"; }
            }

            #endregion
            
        }

        /// <summary>
        /// Implementation of the ILibraryVersionVariables interface 
        /// </summary>
        private class VersionIdentifiersImpl : ILibraryVersionVariables
        {
            #region ILibraryVersionVariables Members

            /// <summary>
            /// Version variable "greater or equal than VisuElemBase 3.1.2.0"
            /// </summary>
            public string VisuElemBase_3_1_2_0
            {
                // Every version variable in this group has the form underscore, library,
                // _VERSION_LARGEROREQUAL_, the four version fields joined by underscores, and a
                // closing underscore. The verbatim string changes nothing here, because no
                // backslash occurs.
                get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_1_2_0_"; }
            }

            /// <summary>
            /// Version variable "greater or equal than VisuElemBase 3.1.3.0"
            /// </summary>
            public string VisuElemBase_3_1_3_0
            {
                get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_1_3_0_"; }
            }

            /// <summary>
            /// Version variable "greater or equal than VisuElemBase 3.2.0.0"
            /// </summary>
            public string VisuElemBase_3_2_0_0
            {
                get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_2_0_0_"; }
            }
            /// <summary>
            /// Version variable "greater or equal than VisuElemFct 3.0.2.1"
            /// </summary>
            public string VisuElemFct_3_0_2_1
            {
                get { return @"_VISUELEMFCT_VERSION_LARGEROREQUAL_3_0_2_1_"; }
            }
            /// <summary>
            /// Gets the visu elem base_3_3_0_20.
            /// </summary>
            /// <value>The visu elem base_3_3_0_20.</value>
            public string VisuElemBase_3_3_0_20
            {
                // Same pattern, with 20 as the last version field.
                get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_3_0_20_"; }
            }
            /// <summary>
            /// Gets the visu elem base_3_5_4_0.
            /// </summary>
            /// <value>The visu elem base_3_5_4_0.</value>
            public string VisuElemBase_3_5_4_0
            {
                get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_5_4_0_"; }
            }
            /// <summary>
            /// Gets the visu elem base_3_5_6_0.
            /// </summary>
            /// <value>The visu elem base_3_5_6_0.</value>
            public string VisuElemBase_3_5_6_0
            {
                get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_5_6_0_"; }
            }
            /// <summary>
            /// Gets the visu elem base_3_5_8_0.
            /// </summary>
            /// <value>The visu elem base_3_5_8_0.</value>
            public string VisuElemBase_3_5_8_0
            {
                get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_5_8_0_"; }
            }
            #endregion
            /// <summary>
            /// These six follow the same pattern. The two VisuInputs names use VISUINPUTS as the
            /// library part.
            /// </summary>
            public string VisuElemBase_3_3_2_0 { get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_3_2_0_"; } }
            public string VisuElemBase_3_4_2_0 { get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_4_2_0_"; } }
            public string VisuElemBase_3_4_4_0 { get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_4_4_0_"; } }
            public string VisuElemBase_3_5_5_0 { get { return @"_VISUELEMBASE_VERSION_LARGEROREQUAL_3_5_5_0_"; } }
            public string VisuInputs_3_3_1_0 { get { return @"_VISUINPUTS_VERSION_LARGEROREQUAL_3_3_1_0_"; } }
            public string VisuInputs_3_3_2_0 { get { return @"_VISUINPUTS_VERSION_LARGEROREQUAL_3_3_2_0_"; } }
        }
        #endregion

        #region identifiers code generation asks for
        // Each is the library's plain name, as above; the few that are no names of the element
        // library (the standard library's functions, a null pointer, the project's own text
        // translator instance) are given as the code uses them.
        public string Visu_Complex_Init { get { return "Visu_Complex_Init"; } }
        /// <summary>
        /// From here on, most names equal their property names. The prefixed set puts "VisuElems."
        /// before each of them.
        /// </summary>
        public string Visu_Complex_Update { get { return "Visu_Complex_Update"; } }
        public string Visu_Resources { get { return "Visu_Resources"; } }
        public string Visu_OtherComponents { get { return "Visu_OtherComponents"; } }
        public string Visu_FctResourcesExitHelp { get { return "Visu_FctResourcesExitHelp"; } }
        public string VisuStructDynamicTexts { get { return "VisuStructDynamicTexts"; } }
        public string Visu_FctForwardElementInfoCall { get { return "Visu_FctForwardElementInfoCall"; } }
        public string Visu_Prg { get { return "Visu_Prg"; } }
        public string Visu_FctActivateDataServerVar { get { return "Visu_FctActivateDataServerVar"; } }
        public string Visu_FctActivateDataSourcesVar { get { return "Visu_FctActivateDataSourcesVar"; } }
        /// <summary>
        /// The declaration and the reference use the same literal. The prefixed set returns both
        /// unchanged, without its prefix.
        /// </summary>
        public string DynamicTextTranslatorInstDecl { get { return "g_DynamicTextTranslator"; } }
        public string DynamicTextTranslatorInstRef { get { return "g_DynamicTextTranslator"; } }
        public string Visu_TypeString { get { return "Visu_TypeString"; } }
        public string Visu_EnumPaintFlags { get { return "Visu_EnumPaintFlags"; } }
        /// <summary>
        /// The returned instance name carries a g_ prefix that the property name does not have.
        /// </summary>
        public string DefaultKeyhandlerItf { get { return "g_DefaultKeyhandler"; } }
        public string InitOnStartupInstance { get { return "g_InitOnStartup"; } }
        public string ICallOnInitialize { get { return "ICallOnInitialize"; } }
        public string Visu_FctBuildMouseEventOnElem { get { return "Visu_FctBuildMouseEventOnElem"; } }
        /// <summary>
        /// The prefixed set passes CONCAT and LEN through unchanged.
        /// </summary>
        public string StandardConcat { get { return "CONCAT"; } }
        public string StandardLen { get { return "LEN"; } }
        public string Visu_FctGetMaximalElementsInList { get { return "Visu_FctGetMaximalElementsInList"; } }
        public string Visu_FctGetMaximalElements { get { return "Visu_FctGetMaximalElements"; } }
        public string Visu_HandleOnlineChangeForClients { get { return "Visu_HandleOnlineChangeForClients"; } }
        public string Visu_FctAssignElemNumbers { get { return "Visu_FctAssignElemNumbers"; } }
        public string Visu_FctDeriveMaximalElementCountInAllVisus { get { return "Visu_FctDeriveMaximalElementCountInAllVisus"; } }
        public string Visu_Dbf_Fixed { get { return "Visu_Dbf_Fixed"; } }
        public string Visu_Dbf_NoBgColor { get { return "Visu_Dbf_NoBgColor"; } }
        public string Visu_FctHandleVisuBackground { get { return "Visu_FctHandleVisuBackground"; } }
        public string Visu_FctDrawBackgroundAndStaticElements { get { return "Visu_FctDrawBackgroundAndStaticElements"; } }
        public string Visu_FctDrawBackgroundAndStaticElements2 { get { return "Visu_FctDrawBackgroundAndStaticElements2"; } }
        public string Visu_Vf_SetFullRepaint { get { return "Visu_Vf_SetFullRepaint"; } }
        /// <summary>
        /// Returned as the string "0". The prefixed set passes it through unprefixed, so it never
        /// becomes "VisuElems.0".
        /// </summary>
        public string Null { get { return "0"; } }
        /// <summary>
        /// An instance name with g_ prefix, like DefaultKeyhandlerItf and InitOnStartupInstance
        /// above.
        /// </summary>
        public string VisuSettingsItf { get { return "g_VisuSettings"; } }
        public string VisuStructEvent { get { return "VisuStructEvent"; } }
        public string VisuFctGetTypeSize { get { return "VisuFctGetTypeSize"; } }
        public string VisuEnum_StyleEntryType { get { return "VisuEnum_StyleEntryType"; } }
        public string VisuStruct_StyleEntry { get { return "VisuStruct_StyleEntry"; } }
        public string VisualizationStyle { get { return "VisualizationStyle"; } }
        public string VisuFctCalculateSurroundingSimpleRectOfElemArray { get { return "VisuFctCalculateSurroundingSimpleRectOfElemArray"; } }
        public string VisuStructArrayAddresses { get { return "VisuStructArrayAddresses"; } }
        public string VisuStructTwoDimensionalArrayElementCallParam { get { return "VisuStructTwoDimensionalArrayElementCallParam"; } }
        public string VisuFbAnalyzeTwoDimensionalArray { get { return "VisuFbAnalyzeTwoDimensionalArray"; } }
        public string VisuEnumArrayType { get { return "VisuEnumArrayType"; } }
        public string VisuFbNamespaceTable { get { return "VisuFbNamespaceTable"; } }
        public string VisuStructNamespace { get { return "VisuStructNamespace"; } }
        public string VisuStructNamespaceProjectIdent { get { return "VisuStructNamespaceProjectIdent"; } }
        /// <summary>
        /// Each of these nested groups is created once by its field initializer and returned as the
        /// same instance on every read.
        /// </summary>
        private ILibraryTraceIdentifiers _traceIdentifiers = new TraceIdentifiersImpl();
        public ILibraryTraceIdentifiers TraceIdentifiers { get { return _traceIdentifiers; } }
        private ILibraryTableIdentifiers _tableIdentifiers = new TableIdentifiersImpl();
        public ILibraryTableIdentifiers TableIdentifiers { get { return _tableIdentifiers; } }
        private ILibraryAlarmTableIdentifiers _alarmTableIdentifiers = new AlarmTableIdentifiersImpl();
        public ILibraryAlarmTableIdentifiers AlarmTableIdentifiers { get { return _alarmTableIdentifiers; } }
        private ILibraryElementInfoIdentifiers _elementInfoIdentifiers = new ElementInfoIdentifiersImpl();
        public ILibraryElementInfoIdentifiers ElementInfoIdentifiers { get { return _elementInfoIdentifiers; } }
        private ILibraryAnimationFbIdentifiers _animationIdentifiers = new AnimationIdentifiersImpl();
        public ILibraryAnimationFbIdentifiers AnimationIdentifiers { get { return _animationIdentifiers; } }
        private ILibraryInterfaceIds _interfaceIds = new InterfaceIdsImpl();
        public ILibraryInterfaceIds InterfaceIds { get { return _interfaceIds; } }
        /// <summary>
        /// Left null at construction, because a field initializer cannot pass this to the group's
        /// constructor.
        /// </summary>
        private ILibraryInterfaces _interfaces;
        /// <summary>
        /// The ?? assignment creates the group on the first read only. Later reads return the same
        /// object, which keeps a reference back to this set.
        /// </summary>
        public ILibraryInterfaces Interfaces { get { return _interfaces ?? (_interfaces = new InterfacesImpl(this)); } }
        public string LinearMemManInitForOnlineChange { get { return "LinearMemManInitForOnlineChange"; } }
        public string VisuFbAnalyzeTextVars { get { return "VisuFbAnalyzeTextVars"; } }
        public string VisuStructPoint { get { return "VisuStructPoint"; } }
        public string VisuStructBackgroundAndStaticElementDrawing { get { return "VisuStructBackgroundAndStaticElementDrawing"; } }
        public string Visu_FctCallFrameSetPathElementInfo { get { return "Visu_FctCallFrameSetPathElementInfo"; } }
        public string Visu_FctGetVisuType { get { return "Visu_FctGetVisuType"; } }
        public string Visu_FbComplexElementCallBase { get { return "Visu_FbComplexElementCallBase"; } }
        public string VisuStructFont { get { return "VisuStructFont"; } }
        /// <summary>
        /// Returns VisuManagerItf, so both give "g_VisuManager".
        /// </summary>
        public string VisuManagerInst { get { return VisuManagerItf; } }
        public string VisuEnumCursor { get { return "VisuEnumCursor"; } }
        public string Visu_StructElementInfo { get { return "Visu_StructElementInfo"; } }
        public string VisuFbCommandBuffer { get { return "VisuFbCommandBuffer"; } }
        public string VisuGlobalDynamicTextTranslator { get { return "VisuGlobalDynamicTextTranslator"; } }
        public string LinearMemoryManager { get { return "LinearMemoryManager"; } }
        public string Visu_FbSettingsMgr_Base { get { return "Visu_FbSettingsMgr_Base"; } }
        public string VisuStructColors { get { return "VisuStructColors"; } }
        public string VisuStructElementLook { get { return "VisuStructElementLook"; } }
        public string VisuEnumHorizontalAlignment { get { return "VisuEnumHorizontalAlignment"; } }
        public string VisuEnumVerticalAlignment { get { return "VisuEnumVerticalAlignment"; } }
        public string AddtionalClientDataManagerInst { get { return "g_AdditionalClientDataManager"; } }
        /// <summary>
        /// The two memory manager names differ: "g_MemoryManagerItf" here and "g_MemoryManager" for
        /// MemoryManagerInst.
        /// </summary>
        public string MemoryManagerItf { get { return "g_MemoryManagerItf"; } }
        public string MemoryManagerInst { get { return "g_MemoryManager"; } }
        public string TouchHandlingFlag { get { return "TouchHandlingFlag"; } }
        public string Visu_OnlinechangeNotify { get { return "Visu_OnlinechangeNotify"; } }
        public string Visu_SetCodegenFeatureSupport { get { return "Visu_SetCodegenFeatureSupport"; } }
        /// <summary>
        /// A member access, made of the program name Visu_Prg and its member bFirstCall. The
        /// prefixed set qualifies only the program part.
        /// </summary>
        public string Visu_PRG_bFirstCall { get { return "Visu_Prg.bFirstCall"; } }
        /// <summary>
        /// Trace group literals. The prefixed set places VisuElemTrace. before each of them, not
        /// the prefix it was given.
        /// </summary>
        private class TraceIdentifiersImpl : ILibraryTraceIdentifiers
        {
            public string VisuFbElemTrace { get { return "VisuFbElemTrace"; } }
            public string VisuFbElemRuntimeTrace { get { return "VisuFbElemRuntimeTrace"; } }
            public string VisuStructTraceVarInfo { get { return "VisuStructTraceVarInfo"; } }
            public string VisuStructElementCallParamTrace { get { return "VisuStructElementCallParamTrace"; } }
            public string VisuStructElementCallParamTrace2 { get { return "VisuStructElementCallParamTrace2"; } }
            public string ITraceMgrVariable { get { return "ITraceMgrVariable"; } }
            public string VisuFbTraceMgrVariable { get { return "VisuFbTraceMgrVariable"; } }
            public string IGeneratedCodeCallback { get { return "IGeneratedCodeCallback"; } }
            public string IGeneratedCodeCallback3 { get { return "IGeneratedCodeCallback3"; } }
            public string VisuFbTraceMgrPacket { get { return "VisuFbTraceMgrPacket"; } }
            public string VisuStructElementCallError { get { return "VisuStructElementCallError"; } }
            public string ETriggerFlags { get { return "ETriggerFlags"; } }
            public string EAddressFlags { get { return "EAddressFlags"; } }
            public string VisuFbPlotAxis { get { return "VisuFbPlotAxis"; } }
            public string VisuFbPlotDiagram { get { return "VisuFbPlotDiagram"; } }
            public string VisuFbPlot { get { return "VisuFbPlot"; } }
            public string VisuFbTraceGeneratedCodeCallbackLocal { get { return "VisuFbTraceGeneratedCodeCallbackLocal"; } }
            public string VisuFbTraceGeneratedCodeCallbackRemote { get { return "VisuFbTraceGeneratedCodeCallbackRemote"; } }
            public string VisuFctGetStringApproxMeasurer { get { return "VisuFctGetStringApproxMeasurer"; } }
            public string VisuFctSetFontInformation { get { return "VisuFctSetFontInformation"; } }
            public string VisuFbElemTrend { get { return "VisuFbElemTrend"; } }
            public string TrendFbTraceGeneratedCodeCallbackLocal { get { return "TrendFbTraceGeneratedCodeCallbackLocal"; } }
            public string TrendFbTraceGeneratedCodeCallbackRemote { get { return "TrendFbTraceGeneratedCodeCallbackRemote"; } }
            public string TrendStructElementCallParam { get { return "TrendStructElementCallParam"; } }
            public string ITrendStorageWriter { get { return "ITrendStorageWriter"; } }
            public string VisuFctGetMinMaxTimestamps { get { return "VisuFctGetMinMaxTimestamps"; } }
            public string VisuFctGetTooltipVariable { get { return "VisuFctGetTooltipVariable"; } }
            public string VisuFctGetVariableValue { get { return "VisuFctGetVariableValue"; } }
            public string VisuFctGetVariableValue2 { get { return "VisuFctGetVariableValue2"; } }
            public string IBoolVarAnalyzer { get { return "IBoolVarAnalyzer"; } }
            public string TraceFbBoolVarAnalyzer { get { return "TraceFbBoolVarAnalyzer"; } }
            public string TraceFctSetBoolVarAnalyzer { get { return "TraceFctSetBoolVarAnalyzer"; } }
            public string TraceFctIsVariableVisible { get { return "TraceFctIsVariableVisible"; } }
            public string EAxisScaleMode { get { return "EAxisScaleMode"; } }
            public string VisuFbAxisSettings { get { return "VisuFbAxisSettings"; } }
            public string IAxisSettings { get { return "IAxisSettings"; } }
            /// <summary>
            /// Each of these four version names returns exactly its own property name, including
            /// whether or not it ends in an underscore. The two trace element names end directly
            /// after the last version field.
            /// </summary>
            public string _VISUFPLOT_VERSION_LARGEROREQUAL_3_5_7_0_ { get { return @"_VISUFPLOT_VERSION_LARGEROREQUAL_3_5_7_0_"; } }
            public string _VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_7_0 { get { return @"_VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_7_0"; } }
            public string _VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_11_0 { get { return @"_VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_11_0"; } }
            public string _TRACEMANAGERUTILS_VERSION_LARGEROREQUAL_3_5_7_0_ { get { return @"_TRACEMANAGERUTILS_VERSION_LARGEROREQUAL_3_5_7_0_"; } }
            public string TraceFctSetAxisSettings { get { return "TraceFctSetAxisSettings"; } }
            public string EPlotAxisType { get { return "EPlotAxisType"; } }
            public string IPlotAxis { get { return "IPlotAxis"; } }
            public string IPlot { get { return "IPlot"; } }
            public string TraceFctSetPlots { get { return "TraceFctSetPlots"; } }
            public string TraceFctSetAdditionalYAxes { get { return "TraceFctSetAdditionalYAxes"; } }
            public string TraceFctSetActiveYAxis { get { return "TraceFctSetActiveYAxis"; } }
            public string TraceFctSetStyleColors { get { return "TraceFctSetStyleColors"; } }
            public string EDiagramBackground { get { return "EDiagramBackground"; } }
            public string TraceFctSuppressWhiteBackground { get { return "TraceFctSuppressWhiteBackground"; } }
            public string TraceFctRegisterVariable { get { return "TraceFctRegisterVariable"; } }
        }
        /// <summary>
        /// Table group literals. The prefixed set qualifies them with its normalised prefix.
        /// </summary>
        private class TableIdentifiersImpl : ILibraryTableIdentifiers
        {
            public string VisuFbElemTable { get { return "VisuFbElemTable"; } }
            public string VisuStructElementCallParam { get { return "VisuStructElementCallParam"; } }
        }
        /// <summary>
        /// Alarm table group literals. The prefixed set places VisuElemsAlarm. before each of them.
        /// </summary>
        private class AlarmTableIdentifiersImpl : ILibraryAlarmTableIdentifiers
        {
            public string VisuFbElemAlarmTabularElement { get { return "VisuFbElemAlarmTabularElement"; } }
            public string VisuStructAlarmTableElementCallParam3 { get { return "VisuStructAlarmTableElementCallParam3"; } }
            public string Alarm { get { return "Alarm"; } }
            public string IGeneratedCodeCallback { get { return "IGeneratedCodeCallback"; } }
            public string IAlarmMetaObjectStub3 { get { return "IAlarmMetaObjectStub3"; } }
            public string VisuFbAlarmMetaObjectStub { get { return "VisuFbAlarmMetaObjectStub"; } }
            /// <summary>
            /// The trace group has the same literal. Only the prefix chosen in the prefixed set
            /// tells the two apart.
            /// </summary>
            public string VisuFctSetFontInformation { get { return "VisuFctSetFontInformation"; } }
            public string VisuFctGetStringApproxMeasurer { get { return "VisuFctGetStringApproxMeasurer"; } }
            public string VisuFctGetAlarmStorageErrorCode { get { return "VisuFctGetAlarmStorageErrorCode"; } }
            public string IAlarmClass { get { return "IAlarmClass"; } }
            public string _ALARMMANAGER_VERSION_LARGEROREQUAL_3_5_7_0_ { get { return @"_ALARMMANAGER_VERSION_LARGEROREQUAL_3_5_7_0_"; } }
            public string ValueTypeBundle { get { return "ValueTypeBundle"; } }
            public string VisuFbServiceAlarmMetaObjectStub { get { return "VisuFbServiceAlarmMetaObjectStub"; } }
            public string VisuFbAlarmTableGeneratedCodeCallbackServiceBased { get { return "VisuFbAlarmTableGeneratedCodeCallbackServiceBased"; } }
            public string VisuFbAlarmBannerGeneratedCodeCallbackServiceBased { get { return "VisuFbAlarmBannerGeneratedCodeCallbackServiceBased"; } }
            public string VisuStructAlarmClassDescription { get { return "VisuStructAlarmClassDescription"; } }
            public string VisuStructAlarmGroupDescription { get { return "VisuStructAlarmGroupDescription"; } }
            public string VisuStructAlarmDescription { get { return "VisuStructAlarmDescription"; } }
        }
        /// <summary>
        /// Element info group literals. Each one equals its property name.
        /// </summary>
        private class ElementInfoIdentifiersImpl : ILibraryElementInfoIdentifiers
        {
            public string MaxSubElemCount { get { return "MaxSubElemCount"; } }
            public string SetFramePath { get { return "SetFramePath"; } }
            public string DataServerConfiguration { get { return "DataServerConfiguration"; } }
            public string DataSourcesConfiguration { get { return "DataSourcesConfiguration"; } }
            public string VisuVisibility { get { return "VisuVisibility"; } }
            public string AssignInitValues { get { return "AssignInitValues"; } }
            public string MouseDownHandlingInfo { get { return "MouseDownHandlingInfo"; } }
            public string GetDialogMemorySize { get { return "GetDialogMemorySize"; } }
            public string IsDialogOpaque { get { return "IsDialogOpaque"; } }
            public string DialogStructDefaultInit { get { return "DialogStructDefaultInit"; } }
            public string ResultServiceUnknown { get { return "ResultServiceUnknown"; } }
            public string ResultServiceParam { get { return "ResultServiceParam"; } }
            public string ResultOk { get { return "ResultOk"; } }
            public string NestedEditElement { get { return "NestedEditElement"; } }
            public string SetDialogFlags { get { return "SetDialogFlags"; } }
            public string SetDialogInterfaceValues { get { return "SetDialogInterfaceValues"; } }
        }
        /// <summary>
        /// Animation group literals. VisuFbAnalyzeTextVars also appears as a top-level property
        /// with the same value.
        /// </summary>
        private class AnimationIdentifiersImpl : ILibraryAnimationFbIdentifiers
        {
            public string VisuFbAnalyzeColorVars { get { return "VisuFbAnalyzeColorVars"; } }
            public string VisuFbAnalyzeTextPropertyVars { get { return "VisuFbAnalyzeTextPropertyVars"; } }
            public string VisuFbAnalyzeLookVars { get { return "VisuFbAnalyzeLookVars"; } }
            public string VisuFbAnalyzeStateVars { get { return "VisuFbAnalyzeStateVars"; } }
            public string VisuFbAnalyzeTextVars { get { return "VisuFbAnalyzeTextVars"; } }
        }
        /// <summary>
        /// Interface id literals. Each one equals its property name.
        /// </summary>
        private class InterfaceIdsImpl : ILibraryInterfaceIds
        {
            public string Visualization { get { return "Visualization"; } }
            public string VisualElement { get { return "VisualElement"; } }
            public string VisualizationDialog { get { return "VisualizationDialog"; } }
        }
        /// <summary>
        /// Two of the six names forward to the outer set's dialog properties instead of holding
        /// literals. IVisualizationDialog therefore returns "IVisualisationDialog".
        /// </summary>
        private class InterfacesImpl : ILibraryInterfaces
        {
            /// <summary>
            /// Set once by the constructor to the set whose Interfaces getter created this group.
            /// </summary>
            private readonly PublishSymbolsLibraryIdentifiers _outer;
            public InterfacesImpl(PublishSymbolsLibraryIdentifiers outer) { _outer = outer; }
            public string IVisualization { get { return "IVisualization"; } }
            public string IVisualElement { get { return "IVisualElement"; } }
            public string IVisualizationDialog { get { return _outer.IVisualisationDialog; } }
            public string IDialogManager { get { return _outer.IDialogManager; } }
            public string IVisuTextTranslator { get { return "IVisuTextTranslator"; } }
            public string IComplexElementCall { get { return "IComplexElementCall"; } }
        }
        #endregion
    }
}
