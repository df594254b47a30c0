/*
 * Wraps the plain identifier set of PublishSymbolsLibraryIdentifiers and returns each name with a
 * namespace prefix in front, so generated code can name library symbols in qualified form. The
 * constructor trims and normalises the prefix once, then builds one prefixing wrapper per nested
 * identifier group around the matching group of the plain set. After that, every property only
 * joins prefix and plain name on each read; nothing is cached. The trace and alarm table groups
 * get fixed prefixes of their own, and a few names pass through unprefixed.
 * LibraryIdentifiersFactory creates this set with "VisuElems." when its compiler version check
 * passes, and compares it with the previous set through Equals.
 */
using System;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Impementation of the ILibraryIdentifiers interface for
    /// the new namespace prefixed handling
    /// </summary>
    internal class NamespacePrefixedLibraryIdentifiers : ILibraryIdentifiers
    {
        /// <summary>
        /// Gets the input tag identifiers.
        /// </summary>
        /// <value>The input tag identifiers.</value>
        public ILibraryInputTagIdentifiers InputTagIdentifiers
        {
            // The constructor builds this group around the plain set's input tag group, so each
            // tag comes back prefixed. For example, Print gives
            // "VisuElems.VISU_ITC_TAG_PRINTCOMMAND" with the factory's prefix. The same object is
            // returned on every read.
            get { return _inputTagIdents; }
        }

        /// <summary>
        /// Gets the version identifiers.
        /// </summary>
        /// <value>The version identifiers.</value>
        public ILibraryVersionVariables VersionIdentifiers
        {
            // Wraps the plain version variable names. With "VisuElems." as prefix,
            // VisuElemBase_3_1_2_0 reads as
            // "VisuElems._VISUELEMBASE_VERSION_LARGEROREQUAL_3_1_2_0_".
            get { return _versionIdents; }
        }

        /// <summary>
        /// Name of VisuStructClientData structure
        /// </summary>
        public string VisuStructClientData
        {
            // Every string property of this class follows one rule: the normalised prefix, which
            // is either empty or ends in exactly one dot, goes before the plain name from _base,
            // and no separator is added here. With "VisuElems." this returns
            // "VisuElems.VisuStructClientData". With an empty prefix it returns the plain name
            // unchanged.
            get { return _stPrefix + _base.VisuStructClientData; }
        }

        /// <summary>
        /// Name of IVisualisationDialog interface
        /// </summary>
        public string IVisualisationDialog
        {
            // The plain name is spelled IVisualisationDialog, so this gives
            // "VisuElems.IVisualisationDialog". Interfaces.IVisualizationDialog yields the same
            // string, because the plain Interfaces group forwards to the plain set's
            // IVisualisationDialog.
            get { return _stPrefix + _base.IVisualisationDialog; }
        }

        /// <summary>
        /// Name of IDialogManager interface
        /// </summary>
        public string IDialogManager
        {
            // Gives "VisuElems.IDialogManager". Interfaces.IDialogManager produces the same string
            // by forwarding through the plain set.
            get { return _stPrefix + _base.IDialogManager; }
        }

        /// <summary>
        /// Name of IDialogManagerSupportsCallingElement interface
        /// </summary>
        public string IDialogManagerSupportsCallingElement
        {
            get { return _stPrefix + _base.IDialogManagerSupportsCallingElement; }
        }

        /// <summary>
        /// Name of IFrameManager interface
        /// </summary>
        /// <value>The I frame manager.</value>
        public string IFrameManager
        {
            get { return _stPrefix + _base.IFrameManager; }
        }

        /// <summary>
        /// Name of Visu_InternCommandParameters structure
        /// </summary>
        public string Visu_InternCommandParameters
        {
            // The result names a structure qualified by the prefix, for example
            // "VisuElems.Visu_InternCommandParameters". The string is rebuilt on each read.
            get { return _stPrefix + _base.Visu_InternCommandParameters; }
        }

        /// <summary>
        /// Name of Visu_FctInvalidateAll function
        /// </summary>
        public string Visu_FctInvalidateAll
        {
            get { return _stPrefix + _base.Visu_FctInvalidateAll; }
        }

        /// <summary>
        /// Name of Visu_FctSetByteFlag function
        /// </summary>
        public string Visu_FctSetByteFlag
        {
            get { return _stPrefix + _base.Visu_FctSetByteFlag; }
        }

        /// <summary>
        /// Name of Visu_InputFlags variable
        /// </summary>
        public string Visu_InputFlags
        {
            // Names of flag variables are prefixed like types and functions. There is no separate
            // rule for variables.
            get { return _stPrefix + _base.Visu_InputFlags; }
        }

        #region Visu_ManagerInterfaces
        /// <summary>
        /// Name of g_InternCommandManager instance
        /// </summary>
        public string InternCommandManagerInst { get { return _stPrefix + _base.InternCommandManagerInst; } }
        /// <summary>
        /// Name of the VisuManager instance
        /// </summary>
        public string VisuManagerItf { get { return _stPrefix + _base.VisuManagerItf; } }

        /// <summary>
        /// Name of Visu_StateFlags variable
        /// </summary>
        public string Visu_StateFlags
        {
            get { return _stPrefix + _base.Visu_StateFlags; }
        }

        /// <summary>
        /// Name of Visu_DialogResult structure
        /// </summary>
        public string Visu_DialogResult
        {
            // Gives "VisuElems.Visu_DialogResult" with the factory's prefix.
            get { return _stPrefix + _base.Visu_DialogResult; }
        }
        #endregion


        /// <summary>
        /// Name of the EditBoxSuccess constant
        /// </summary>
        public string EditBoxSuccess
        {
            // The plain name already contains a dot, so the prefix only qualifies its first part.
            // "VisuElems." gives "VisuElems.Visu_Constants.EDITBOX_SUCCESS".
            get { return _stPrefix + _base.EditBoxSuccess; }
        }

        #region specific library functions 
        /// <summary>
        /// Name of function Visu_SetLrealEditBoxInputMax
        /// </summary>
        public string Visu_FctSetLrealEditBoxInputMax
        {
            get { return _stPrefix + _base.Visu_FctSetLrealEditBoxInputMax; }
        }

        /// <summary>
        /// Name of function Visu_SetLrealEditBoxInputMin
        /// </summary>
        public string Visu_FctSetLrealEditBoxInputMin
        {
            // Follows the same concatenation as the Max counterpart above. Only the plain function
            // name differs.
            get { return _stPrefix + _base.Visu_FctSetLrealEditBoxInputMin; }
        }

        /// <summary>
        /// Name of function Visu_FctLogoutUser
        /// </summary>
        /// <value>The visu_ fct logout user.</value>
        public string Visu_FctLogoutUser
        {
            get { return _stPrefix + _base.Visu_FctLogoutUser; }
        }
        /// <summary>
        /// Name of VisuStructSimpleRectangle
        /// </summary>
        public string VisuStructSimpleRectangle
        {
            get { return _stPrefix + _base.VisuStructSimpleRectangle; }
        }
        /// <summary>
        /// Name of VisuHandleInputEditboxOrDialog1
        /// </summary>
        public string VisuHandleInputEditboxOrDialog1
        {
            get { return _stPrefix + _base.VisuHandleInputEditboxOrDialog1; }
        }
        /// <summary>
        /// Name of VisuHandleInputEditboxOrDialog2
        /// </summary>
        public string VisuHandleInputEditboxOrDialog2
        {
            get { return _stPrefix + _base.VisuHandleInputEditboxOrDialog2; }
        }
        /// <summary>
        /// Name of VisuHandleInputEditboxOrDialog4
        /// </summary>
        public string VisuHandleInputEditboxOrDialog4
        {
            // The three input handling names differ only in their trailing digit. Each is prefixed
            // on its own, for example "VisuElems.VisuHandleInputEditboxOrDialog4".
            get { return _stPrefix + _base.VisuHandleInputEditboxOrDialog4; }
        }
        #endregion
        /// <summary>
        /// Both group objects are created in the constructor and kept for the lifetime of this
        /// instance. Their getters above return the same instance on every read.
        /// </summary>
        ILibraryInputTagIdentifiers _inputTagIdents;
        ILibraryVersionVariables _versionIdents;
        /// <summary>
        /// The prefix
        /// </summary>
        private string _stPrefix;
        /// <summary>
        /// Namespace form of the prefix, without its trailing dot. It is set once in the
        /// constructor, next to _stPrefix.
        /// </summary>
        private string _stNamespace;
        /// <summary>
        /// The base library identifiers
        /// </summary>
        private ILibraryIdentifiers _base = new PublishSymbolsLibraryIdentifiers();
        /// <summary>
        /// Initializes a new instance of the <see cref="NamespacePrefixedLibraryIdentifiers"/> class.
        /// </summary>
        /// <param name="stPrefix">The prefix used before the current identifiers are used.</param>
        public NamespacePrefixedLibraryIdentifiers(string stPrefix)
        {
            // Only null is rejected, and this happens before Trim is called on the argument. An
            // empty or all-blank prefix is accepted and leaves every name unqualified.
            if (stPrefix == null)
                throw new ArgumentNullException("stPrefix");
            //gelegentlich werden führende und folgende leerzeichen vergessen zu trimmen tauchen bei der verwendung im compiler auf.
            stPrefix =stPrefix.Trim();
            //normalize prefix
            //emty or ends with "."
            if ((stPrefix.Length != 0) && (stPrefix.EndsWith(".") == false))
                stPrefix += ".";
            // Worked cases of the normalisation: "VisuElems." stays as it is, " VisuElems "
            // becomes "VisuElems.", and "   " becomes "". The dot is what separates prefix and
            // plain name in every getter, so any non-empty prefix must end with one.
            _stPrefix = stPrefix;
            // Strips the single trailing dot that was kept or added above: "VisuElems." (10
            // characters) gives the 9-character "VisuElems". The length check keeps Substring from
            // receiving a length of -1 when the prefix is empty.
            _stNamespace = (stPrefix.Length != 0) ? stPrefix.Substring(0,stPrefix.Length-1) : string.Empty;


            // The wrappers read _base, which its field initializer has already set before this
            // constructor body runs. Each wrapper receives the matching group of the plain set,
            // and all of them except trace and alarm table receive the normalised prefix.
            _inputTagIdents = new InputTagIdentifiersImpl(stPrefix, _base.InputTagIdentifiers);
            _versionIdents = new VersionIdentifiersImpl(stPrefix, _base.VersionIdentifiers);
            // Trace names get TracePrefix instead of the prefix passed in, so the caller's prefix
            // has no effect on them. VisuFbElemTrace becomes "VisuElemTrace.VisuFbElemTrace".
            // TracePrefix is not normalised, so it has to keep its own trailing dot.
            _traceIdentifiers = new TraceIdentifiersImpl(TracePrefix, _base.TraceIdentifiers);
            _tableIdentifiers = new TableIdentifiersImpl(stPrefix, _base.TableIdentifiers);
            // Alarm table names use AlarmTablePrefix in the same way, so Alarm becomes
            // "VisuElemsAlarm.Alarm" whatever prefix the constructor received.
            _alarmTableIdentifiers = new AlarmTableIdentifiersImpl(AlarmTablePrefix, _base.AlarmTableIdentifiers);
            _elementInfoIdentifiers = new ElementInfoIdentifiersImpl(stPrefix, _base.ElementInfoIdentifiers);
            _animationIdentifiers = new AnimationIdentifiersImpl(stPrefix, _base.AnimationIdentifiers);
            _interfaceIds = new InterfaceIdsImpl(stPrefix, _base.InterfaceIds);
            // The plain set creates its Interfaces group lazily in the getter, so reading
            // _base.Interfaces here creates that group. Two of its names come from the plain set's
            // own dialog properties.
            _interfaces = new InterfacesImpl(stPrefix, _base.Interfaces);
        }
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only another instance of this class can be equal. A PublishSymbolsLibraryIdentifiers
            // or null gives false, so the factory raises its change event when it switches from
            // the plain set to this one.
            NamespacePrefixedLibraryIdentifiers id = obj as NamespacePrefixedLibraryIdentifiers;
            if (id == null)
                return false;
            // Equality rests on the normalised prefix alone and ignores case, so "VisuElems." and
            // "visuelems." compare equal. The trace and alarm prefixes are constants, and each
            // instance builds its own plain base set, so no other state takes part.
            return String.Compare(this._stPrefix, id._stPrefix, StringComparison.OrdinalIgnoreCase) == 0;
        }

       
        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Upper-casing before hashing keeps the hash consistent with the case-insensitive
            // Equals. Both "VisuElems." and "visuelems." hash the string "VISUELEMS.".
            return _stPrefix.ToUpperInvariant().GetHashCode();
        }


        #region inner classes
        /// <summary>
        /// Implementation of the ILibraryInputTagIdentifiers
        /// </summary>
        private class InputTagIdentifiersImpl : ILibraryInputTagIdentifiers
        {
            /// <summary>
            /// Prefix
            /// </summary>
            private string _stPrefix;
            /// <summary>
            /// The base
            /// </summary>
            ILibraryInputTagIdentifiers _base;
            /// <summary>
            /// Initializes a new instance of the <see cref="InputTagIdentifiersImpl"/> class.
            /// </summary>
            /// <param name="stPrefix">The prefix.</param>
            /// <param name="baseImpl">The base impl.</param>
            public InputTagIdentifiersImpl(string stPrefix, ILibraryInputTagIdentifiers baseImpl)
            {
                // Debug.Assert only checks in debug builds. In a release build, a null base shows
                // up as a NullReferenceException on the first property read instead of here.
                System.Diagnostics.Debug.Assert(stPrefix != null);
                System.Diagnostics.Debug.Assert(baseImpl != null);
                // The outer constructor passes its already normalised prefix, so each name below
                // is that prefix followed directly by the plain tag name.
                _stPrefix = stPrefix;
                _base = baseImpl;

            }

            #region ILibraryInputTagIdentifiers Members
            /// <summary>
            /// Gets the execute application on client.
            /// </summary>
            /// <value>The execute application on client.</value>
            public string ExecuteApplicationOnClient
            {
                // Example: "VisuElems.VISU_ITC_TAG_EXECUTEAPPLICATION_CLIENT". The plain tag name
                // comes from the plain set's input tag group.
                get { return _stPrefix + _base.ExecuteApplicationOnClient; }
            }
            /// <summary>
            /// Gets the execute application on PLC.
            /// </summary>
            /// <value>The execute application on PLC.</value>
            public string ExecuteApplicationOnPlc
            {
                get { return _stPrefix + _base.ExecuteApplicationOnPlc;  }
            }
            /// <summary>
            /// Gets the select recipe definition.
            /// </summary>
            /// <value>The select recipe definition.</value>
            public string SelectRecipeDefinition
            {
                get { return _stPrefix + _base.SelectRecipeDefinition;  }
            }
            /// <summary>
            /// Gets the select recipe.
            /// </summary>
            /// <value>The select recipe.</value>
            public string SelectRecipe
            {
                get { return _stPrefix + _base.SelectRecipe;  }
            }
            /// <summary>
            /// Gets the read recipe.
            /// </summary>
            /// <value>The read recipe.</value>
            public string ReadRecipe
            {
                get { return _stPrefix + _base.ReadRecipe;  }
            }
            /// <summary>
            /// Gets the write recipe.
            /// </summary>
            /// <value>The write recipe.</value>
            public string WriteRecipe
            {
                get { return _stPrefix + _base.WriteRecipe;  }
            }
            /// <summary>
            /// Gets the load recipe.
            /// </summary>
            /// <value>The load recipe.</value>
            public string LoadRecipe
            {
                get { return _stPrefix + _base.LoadRecipe;  }
            }
            /// <summary>
            /// Gets the save recipe.
            /// </summary>
            /// <value>The save recipe.</value>
            public string SaveRecipe
            {
                get { return _stPrefix + _base.SaveRecipe;  }
            }
            /// <summary>
            /// Gets the create recipe.
            /// </summary>
            /// <value>The create recipe.</value>
            public string CreateRecipe
            {
                get { return _stPrefix + _base.CreateRecipe;  }
            }
            /// <summary>
            /// Gets the delete recipe.
            /// </summary>
            /// <value>The delete recipe.</value>
            public string DeleteRecipe
            {
                get { return _stPrefix + _base.DeleteRecipe;  }
            }

            /// <summary>
            /// Gets the save recipe as.
            /// </summary>
            /// <value>The save recipe as.</value>
            public string SaveRecipeAs
            {
                // The plain tag for this property is VISU_ITC_TAG_RECIPESAVEAS, so the result is
                // "VisuElems.VISU_ITC_TAG_RECIPESAVEAS". It is not built from the property name.
                get { return _stPrefix + _base.SaveRecipeAs; }
            }
            /// <summary>
            /// Gets the load recipe from.
            /// </summary>
            /// <value>The load recipe from.</value>
            public string LoadRecipeFrom
            {
                get { return _stPrefix + _base.LoadRecipeFrom; }
            }
            /// <summary>
            /// Gets the print.
            /// </summary>
            /// <value>The print.</value>
            public string Print
            {
                get { return _stPrefix + _base.Print; }
            }
            /// <summary>
            /// Gets the navigate URL.
            /// </summary>
            /// <value>The navigate URL.</value>
            public string NavigateURL
            {
                // This is the last input tag. All fourteen properties of this group use the same
                // concatenation.
                get { return _stPrefix + _base.NavigateURL; }
            }

            #endregion
        }

        /// <summary>
        /// ILibrary version variable implementation
        /// </summary>
        private class VersionIdentifiersImpl : ILibraryVersionVariables
        {
            /// <summary>
            /// Prefix
            /// </summary>
            private string _stPrefix;
            /// <summary>
            /// The base
            /// </summary>
            ILibraryVersionVariables _base;
            /// <summary>
            /// Initializes a new instance of the <see cref="VersionIdentifiersImpl"/> class.
            /// </summary>
            /// <param name="stPrefix">The prefix.</param>
            /// <param name="baseImpl">The base impl.</param>
            public VersionIdentifiersImpl(string stPrefix, ILibraryVersionVariables baseImpl)
            {
                // Same checks as in the input tag group. The prefix arrives here already
                // normalised.
                System.Diagnostics.Debug.Assert(stPrefix != null);
                System.Diagnostics.Debug.Assert(baseImpl != null);
                _stPrefix = stPrefix;
                _base = baseImpl;

            }

            #region ILibraryVersionVariables Members
            /// <summary>
            /// Gets the visu elem base_3_1_2_0.
            /// </summary>
            /// <value>The visu elem base_3_1_2_0.</value>
            public string VisuElemBase_3_1_2_0
            {
                get { return _stPrefix+ _base.VisuElemBase_3_1_2_0; }
            }
            /// <summary>
            /// Gets the visu elem base_3_1_3_0.
            /// </summary>
            /// <value>The visu elem base_3_1_3_0.</value>
            public string VisuElemBase_3_1_3_0
            {
                get { return _stPrefix + _base.VisuElemBase_3_1_3_0; }
            }
            /// <summary>
            /// Gets the visu elem base_3_2_0_0.
            /// </summary>
            /// <value>The visu elem base_3_2_0_0.</value>
            public string VisuElemBase_3_2_0_0
            {
                get { return _stPrefix + _base.VisuElemBase_3_2_0_0;  }
            }

            /// <summary>
            /// Gets the visu elem fct_3_0_2_1.
            /// </summary>
            /// <value>The visu elem fct_3_0_2_1.</value>
            public string VisuElemFct_3_0_2_1
            {
                get { return _stPrefix + _base.VisuElemFct_3_0_2_1;  }
            }
            /// <summary>
            /// Gets the visu elem base_3_3_0_20.
            /// </summary>
            /// <value>The visu elem base_3_3_0_20.</value>
            public string VisuElemBase_3_3_0_20
            {
                // The last version field is 20 in this name, which gives
                // "VisuElems._VISUELEMBASE_VERSION_LARGEROREQUAL_3_3_0_20_".
                get { return _stPrefix + _base.VisuElemBase_3_3_0_20; }
            }
            /// <summary>
            /// Gets the visu elem base_3_5_4_0.
            /// </summary>
            /// <value>The visu elem base_3_5_4_0.</value>
            public string VisuElemBase_3_5_4_0
            {
                get { return _stPrefix + _base.VisuElemBase_3_5_4_0; }
            }
            /// <summary>
            /// Gets the visu elem base_3_5_6_0.
            /// </summary>
            /// <value>The visu elem base_3_5_6_0.</value>
            public string VisuElemBase_3_5_6_0
            {
                get { return _stPrefix + _base.VisuElemBase_3_5_6_0;  }
            }
            /// <summary>
            /// Gets the visu elem base_3_5_8_0.
            /// </summary>
            /// <value>The visu elem base_3_5_8_0.</value>
            public string VisuElemBase_3_5_8_0
            {
                get { return _stPrefix + _base.VisuElemBase_3_5_8_0; }
            }
            #endregion
            /// <summary>
            /// These six properties sit outside the region but follow the same prefix rule. The
            /// plain set defines a literal for each of them.
            /// </summary>
            public string VisuElemBase_3_3_2_0 { get { return _stPrefix + _base.VisuElemBase_3_3_2_0; } }
            public string VisuElemBase_3_4_2_0 { get { return _stPrefix + _base.VisuElemBase_3_4_2_0; } }
            public string VisuElemBase_3_4_4_0 { get { return _stPrefix + _base.VisuElemBase_3_4_4_0; } }
            public string VisuElemBase_3_5_5_0 { get { return _stPrefix + _base.VisuElemBase_3_5_5_0; } }
            /// <summary>
            /// VisuInputs version names carry the same prefix as the element base names, for
            /// example "VisuElems._VISUINPUTS_VERSION_LARGEROREQUAL_3_3_1_0_".
            /// </summary>
            public string VisuInputs_3_3_1_0 { get { return _stPrefix + _base.VisuInputs_3_3_1_0; } }
            public string VisuInputs_3_3_2_0 { get { return _stPrefix + _base.VisuInputs_3_3_2_0; } }
        }
        #endregion

        #region identifiers code generation asks for
        // The trace and alarm table elements stand in libraries of their own namespace.
        private const string TracePrefix = "VisuElemTrace.";
        /// <summary>
        /// Unlike the constructor's prefix, both constants are used exactly as written. Each
        /// therefore needs its own trailing dot to separate it from the plain name.
        /// </summary>
        private const string AlarmTablePrefix = "VisuElemsAlarm.";
        /// <summary>
        /// Most top-level names below follow the prefix rule. The ones returned unprefixed are
        /// marked where they occur.
        /// </summary>
        public string Visu_Complex_Init { get { return _stPrefix + _base.Visu_Complex_Init; } }
        public string Visu_Complex_Update { get { return _stPrefix + _base.Visu_Complex_Update; } }
        public string Visu_Resources { get { return _stPrefix + _base.Visu_Resources; } }
        public string Visu_OtherComponents { get { return _stPrefix + _base.Visu_OtherComponents; } }
        public string Visu_FctResourcesExitHelp { get { return _stPrefix + _base.Visu_FctResourcesExitHelp; } }
        /// <summary>
        /// Gives "VisuElems.VisuStructDynamicTexts". The related translator instance names further
        /// down do not get the prefix.
        /// </summary>
        public string VisuStructDynamicTexts { get { return _stPrefix + _base.VisuStructDynamicTexts; } }
        public string Visu_FctForwardElementInfoCall { get { return _stPrefix + _base.Visu_FctForwardElementInfoCall; } }
        public string Visu_Prg { get { return _stPrefix + _base.Visu_Prg; } }
        public string Visu_FctActivateDataServerVar { get { return _stPrefix + _base.Visu_FctActivateDataServerVar; } }
        public string Visu_FctActivateDataSourcesVar { get { return _stPrefix + _base.Visu_FctActivateDataSourcesVar; } }
        /// <summary>
        /// Passed through without the prefix. The declaration and the reference name both stay
        /// "g_DynamicTextTranslator", whatever prefix is set.
        /// </summary>
        public string DynamicTextTranslatorInstDecl { get { return _base.DynamicTextTranslatorInstDecl; } }
        public string DynamicTextTranslatorInstRef { get { return _base.DynamicTextTranslatorInstRef; } }
        public string Visu_TypeString { get { return _stPrefix + _base.Visu_TypeString; } }
        public string Visu_EnumPaintFlags { get { return _stPrefix + _base.Visu_EnumPaintFlags; } }
        public string DefaultKeyhandlerItf { get { return _stPrefix + _base.DefaultKeyhandlerItf; } }
        public string InitOnStartupInstance { get { return _stPrefix + _base.InitOnStartupInstance; } }
        public string ICallOnInitialize { get { return _stPrefix + _base.ICallOnInitialize; } }
        public string Visu_FctBuildMouseEventOnElem { get { return _stPrefix + _base.Visu_FctBuildMouseEventOnElem; } }
        /// <summary>
        /// CONCAT and LEN come from the plain set unchanged. These two standard functions are never
        /// qualified with the namespace prefix.
        /// </summary>
        public string StandardConcat { get { return _base.StandardConcat; } }
        public string StandardLen { get { return _base.StandardLen; } }
        public string Visu_FctGetMaximalElementsInList { get { return _stPrefix + _base.Visu_FctGetMaximalElementsInList; } }
        public string Visu_FctGetMaximalElements { get { return _stPrefix + _base.Visu_FctGetMaximalElements; } }
        public string Visu_HandleOnlineChangeForClients { get { return _stPrefix + _base.Visu_HandleOnlineChangeForClients; } }
        public string Visu_FctAssignElemNumbers { get { return _stPrefix + _base.Visu_FctAssignElemNumbers; } }
        public string Visu_FctDeriveMaximalElementCountInAllVisus { get { return _stPrefix + _base.Visu_FctDeriveMaximalElementCountInAllVisus; } }
        public string Visu_Dbf_Fixed { get { return _stPrefix + _base.Visu_Dbf_Fixed; } }
        public string Visu_Dbf_NoBgColor { get { return _stPrefix + _base.Visu_Dbf_NoBgColor; } }
        public string Visu_FctHandleVisuBackground { get { return _stPrefix + _base.Visu_FctHandleVisuBackground; } }
        public string Visu_FctDrawBackgroundAndStaticElements { get { return _stPrefix + _base.Visu_FctDrawBackgroundAndStaticElements; } }
        public string Visu_FctDrawBackgroundAndStaticElements2 { get { return _stPrefix + _base.Visu_FctDrawBackgroundAndStaticElements2; } }
        public string Visu_Vf_SetFullRepaint { get { return _stPrefix + _base.Visu_Vf_SetFullRepaint; } }
        /// <summary>
        /// Left unprefixed because the plain value is the literal "0". Prefixing it would produce
        /// "VisuElems.0".
        /// </summary>
        public string Null { get { return _base.Null; } }
        public string VisuSettingsItf { get { return _stPrefix + _base.VisuSettingsItf; } }
        public string VisuStructEvent { get { return _stPrefix + _base.VisuStructEvent; } }
        public string VisuFctGetTypeSize { get { return _stPrefix + _base.VisuFctGetTypeSize; } }
        public string VisuEnum_StyleEntryType { get { return _stPrefix + _base.VisuEnum_StyleEntryType; } }
        public string VisuStruct_StyleEntry { get { return _stPrefix + _base.VisuStruct_StyleEntry; } }
        public string VisualizationStyle { get { return _stPrefix + _base.VisualizationStyle; } }
        public string VisuFctCalculateSurroundingSimpleRectOfElemArray { get { return _stPrefix + _base.VisuFctCalculateSurroundingSimpleRectOfElemArray; } }
        public string VisuStructArrayAddresses { get { return _stPrefix + _base.VisuStructArrayAddresses; } }
        public string VisuStructTwoDimensionalArrayElementCallParam { get { return _stPrefix + _base.VisuStructTwoDimensionalArrayElementCallParam; } }
        public string VisuFbAnalyzeTwoDimensionalArray { get { return _stPrefix + _base.VisuFbAnalyzeTwoDimensionalArray; } }
        public string VisuEnumArrayType { get { return _stPrefix + _base.VisuEnumArrayType; } }
        public string VisuFbNamespaceTable { get { return _stPrefix + _base.VisuFbNamespaceTable; } }
        public string VisuStructNamespace { get { return _stPrefix + _base.VisuStructNamespace; } }
        public string VisuStructNamespaceProjectIdent { get { return _stPrefix + _base.VisuStructNamespaceProjectIdent; } }
        /// <summary>
        /// Each of the seven nested group objects is created in the constructor and returned as the
        /// same instance on every read.
        /// </summary>
        private ILibraryTraceIdentifiers _traceIdentifiers;
        public ILibraryTraceIdentifiers TraceIdentifiers { get { return _traceIdentifiers; } }
        private ILibraryTableIdentifiers _tableIdentifiers;
        public ILibraryTableIdentifiers TableIdentifiers { get { return _tableIdentifiers; } }
        private ILibraryAlarmTableIdentifiers _alarmTableIdentifiers;
        public ILibraryAlarmTableIdentifiers AlarmTableIdentifiers { get { return _alarmTableIdentifiers; } }
        private ILibraryElementInfoIdentifiers _elementInfoIdentifiers;
        public ILibraryElementInfoIdentifiers ElementInfoIdentifiers { get { return _elementInfoIdentifiers; } }
        private ILibraryAnimationFbIdentifiers _animationIdentifiers;
        public ILibraryAnimationFbIdentifiers AnimationIdentifiers { get { return _animationIdentifiers; } }
        private ILibraryInterfaceIds _interfaceIds;
        public ILibraryInterfaceIds InterfaceIds { get { return _interfaceIds; } }
        private ILibraryInterfaces _interfaces;
        public ILibraryInterfaces Interfaces { get { return _interfaces; } }
        public string LinearMemManInitForOnlineChange { get { return _stPrefix + _base.LinearMemManInitForOnlineChange; } }
        public string VisuFbAnalyzeTextVars { get { return _stPrefix + _base.VisuFbAnalyzeTextVars; } }
        public string VisuStructPoint { get { return _stPrefix + _base.VisuStructPoint; } }
        public string VisuStructBackgroundAndStaticElementDrawing { get { return _stPrefix + _base.VisuStructBackgroundAndStaticElementDrawing; } }
        public string Visu_FctCallFrameSetPathElementInfo { get { return _stPrefix + _base.Visu_FctCallFrameSetPathElementInfo; } }
        public string Visu_FctGetVisuType { get { return _stPrefix + _base.Visu_FctGetVisuType; } }
        public string Visu_FbComplexElementCallBase { get { return _stPrefix + _base.Visu_FbComplexElementCallBase; } }
        public string VisuStructFont { get { return _stPrefix + _base.VisuStructFont; } }
        /// <summary>
        /// Reuses VisuManagerItf, which is already prefixed, so the prefix is not applied twice.
        /// The result is "VisuElems.g_VisuManager", the same as VisuManagerItf.
        /// </summary>
        public string VisuManagerInst { get { return VisuManagerItf; } }
        public string VisuEnumCursor { get { return _stPrefix + _base.VisuEnumCursor; } }
        public string Visu_StructElementInfo { get { return _stPrefix + _base.Visu_StructElementInfo; } }
        public string VisuFbCommandBuffer { get { return _stPrefix + _base.VisuFbCommandBuffer; } }
        public string VisuGlobalDynamicTextTranslator { get { return _stPrefix + _base.VisuGlobalDynamicTextTranslator; } }
        public string LinearMemoryManager { get { return _stPrefix + _base.LinearMemoryManager; } }
        public string Visu_FbSettingsMgr_Base { get { return _stPrefix + _base.Visu_FbSettingsMgr_Base; } }
        public string VisuStructColors { get { return _stPrefix + _base.VisuStructColors; } }
        public string VisuStructElementLook { get { return _stPrefix + _base.VisuStructElementLook; } }
        public string VisuEnumHorizontalAlignment { get { return _stPrefix + _base.VisuEnumHorizontalAlignment; } }
        public string VisuEnumVerticalAlignment { get { return _stPrefix + _base.VisuEnumVerticalAlignment; } }
        public string AddtionalClientDataManagerInst { get { return _stPrefix + _base.AddtionalClientDataManagerInst; } }
        public string MemoryManagerItf { get { return _stPrefix + _base.MemoryManagerItf; } }
        /// <summary>
        /// Differs from MemoryManagerItf only through the plain names: "VisuElems.g_MemoryManager"
        /// here and "VisuElems.g_MemoryManagerItf" there.
        /// </summary>
        public string MemoryManagerInst { get { return _stPrefix + _base.MemoryManagerInst; } }
        public string TouchHandlingFlag { get { return _stPrefix + _base.TouchHandlingFlag; } }
        public string Visu_OnlinechangeNotify { get { return _stPrefix + _base.Visu_OnlinechangeNotify; } }
        public string Visu_SetCodegenFeatureSupport { get { return _stPrefix + _base.Visu_SetCodegenFeatureSupport; } }
        /// <summary>
        /// The plain name contains a member access, so the result is
        /// "VisuElems.Visu_Prg.bFirstCall". Only the program name is qualified.
        /// </summary>
        public string Visu_PRG_bFirstCall { get { return _stPrefix + _base.Visu_PRG_bFirstCall; } }
        /// <summary>
        /// Trace group wrapper. The constructor gives it TracePrefix, and each property places that
        /// prefix before the matching plain trace name.
        /// </summary>
        private class TraceIdentifiersImpl : ILibraryTraceIdentifiers
        {
            private string _stPrefix;
            private ILibraryTraceIdentifiers _base;
            public TraceIdentifiersImpl(string stPrefix, ILibraryTraceIdentifiers baseImpl)
            {
                _stPrefix = stPrefix;
                _base = baseImpl;
            }
            /// <summary>
            /// With TracePrefix, VisuFbElemTrace becomes "VisuElemTrace.VisuFbElemTrace".
            /// </summary>
            public string VisuFbElemTrace { get { return _stPrefix + _base.VisuFbElemTrace; } }
            public string VisuFbElemRuntimeTrace { get { return _stPrefix + _base.VisuFbElemRuntimeTrace; } }
            public string VisuStructTraceVarInfo { get { return _stPrefix + _base.VisuStructTraceVarInfo; } }
            public string VisuStructElementCallParamTrace { get { return _stPrefix + _base.VisuStructElementCallParamTrace; } }
            public string VisuStructElementCallParamTrace2 { get { return _stPrefix + _base.VisuStructElementCallParamTrace2; } }
            public string ITraceMgrVariable { get { return _stPrefix + _base.ITraceMgrVariable; } }
            public string VisuFbTraceMgrVariable { get { return _stPrefix + _base.VisuFbTraceMgrVariable; } }
            public string IGeneratedCodeCallback { get { return _stPrefix + _base.IGeneratedCodeCallback; } }
            public string IGeneratedCodeCallback3 { get { return _stPrefix + _base.IGeneratedCodeCallback3; } }
            public string VisuFbTraceMgrPacket { get { return _stPrefix + _base.VisuFbTraceMgrPacket; } }
            public string VisuStructElementCallError { get { return _stPrefix + _base.VisuStructElementCallError; } }
            public string ETriggerFlags { get { return _stPrefix + _base.ETriggerFlags; } }
            public string EAddressFlags { get { return _stPrefix + _base.EAddressFlags; } }
            public string VisuFbPlotAxis { get { return _stPrefix + _base.VisuFbPlotAxis; } }
            public string VisuFbPlotDiagram { get { return _stPrefix + _base.VisuFbPlotDiagram; } }
            public string VisuFbPlot { get { return _stPrefix + _base.VisuFbPlot; } }
            public string VisuFbTraceGeneratedCodeCallbackLocal { get { return _stPrefix + _base.VisuFbTraceGeneratedCodeCallbackLocal; } }
            public string VisuFbTraceGeneratedCodeCallbackRemote { get { return _stPrefix + _base.VisuFbTraceGeneratedCodeCallbackRemote; } }
            public string VisuFctGetStringApproxMeasurer { get { return _stPrefix + _base.VisuFctGetStringApproxMeasurer; } }
            public string VisuFctSetFontInformation { get { return _stPrefix + _base.VisuFctSetFontInformation; } }
            public string VisuFbElemTrend { get { return _stPrefix + _base.VisuFbElemTrend; } }
            public string TrendFbTraceGeneratedCodeCallbackLocal { get { return _stPrefix + _base.TrendFbTraceGeneratedCodeCallbackLocal; } }
            public string TrendFbTraceGeneratedCodeCallbackRemote { get { return _stPrefix + _base.TrendFbTraceGeneratedCodeCallbackRemote; } }
            public string TrendStructElementCallParam { get { return _stPrefix + _base.TrendStructElementCallParam; } }
            public string ITrendStorageWriter { get { return _stPrefix + _base.ITrendStorageWriter; } }
            public string VisuFctGetMinMaxTimestamps { get { return _stPrefix + _base.VisuFctGetMinMaxTimestamps; } }
            public string VisuFctGetTooltipVariable { get { return _stPrefix + _base.VisuFctGetTooltipVariable; } }
            public string VisuFctGetVariableValue { get { return _stPrefix + _base.VisuFctGetVariableValue; } }
            public string VisuFctGetVariableValue2 { get { return _stPrefix + _base.VisuFctGetVariableValue2; } }
            public string IBoolVarAnalyzer { get { return _stPrefix + _base.IBoolVarAnalyzer; } }
            public string TraceFbBoolVarAnalyzer { get { return _stPrefix + _base.TraceFbBoolVarAnalyzer; } }
            public string TraceFctSetBoolVarAnalyzer { get { return _stPrefix + _base.TraceFctSetBoolVarAnalyzer; } }
            public string TraceFctIsVariableVisible { get { return _stPrefix + _base.TraceFctIsVariableVisible; } }
            public string EAxisScaleMode { get { return _stPrefix + _base.EAxisScaleMode; } }
            public string VisuFbAxisSettings { get { return _stPrefix + _base.VisuFbAxisSettings; } }
            public string IAxisSettings { get { return _stPrefix + _base.IAxisSettings; } }
            /// <summary>
            /// Version variables of the trace libraries also get TracePrefix, for example
            /// "VisuElemTrace._VISUFPLOT_VERSION_LARGEROREQUAL_3_5_7_0_".
            /// </summary>
            public string _VISUFPLOT_VERSION_LARGEROREQUAL_3_5_7_0_ { get { return _stPrefix + _base._VISUFPLOT_VERSION_LARGEROREQUAL_3_5_7_0_; } }
            public string _VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_7_0 { get { return _stPrefix + _base._VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_7_0; } }
            public string _VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_11_0 { get { return _stPrefix + _base._VISUELEMTRACE_VERSION_LARGEROREQUAL_3_5_11_0; } }
            public string _TRACEMANAGERUTILS_VERSION_LARGEROREQUAL_3_5_7_0_ { get { return _stPrefix + _base._TRACEMANAGERUTILS_VERSION_LARGEROREQUAL_3_5_7_0_; } }
            public string TraceFctSetAxisSettings { get { return _stPrefix + _base.TraceFctSetAxisSettings; } }
            public string EPlotAxisType { get { return _stPrefix + _base.EPlotAxisType; } }
            public string IPlotAxis { get { return _stPrefix + _base.IPlotAxis; } }
            public string IPlot { get { return _stPrefix + _base.IPlot; } }
            public string TraceFctSetPlots { get { return _stPrefix + _base.TraceFctSetPlots; } }
            public string TraceFctSetAdditionalYAxes { get { return _stPrefix + _base.TraceFctSetAdditionalYAxes; } }
            public string TraceFctSetActiveYAxis { get { return _stPrefix + _base.TraceFctSetActiveYAxis; } }
            public string TraceFctSetStyleColors { get { return _stPrefix + _base.TraceFctSetStyleColors; } }
            public string EDiagramBackground { get { return _stPrefix + _base.EDiagramBackground; } }
            public string TraceFctSuppressWhiteBackground { get { return _stPrefix + _base.TraceFctSuppressWhiteBackground; } }
            public string TraceFctRegisterVariable { get { return _stPrefix + _base.TraceFctRegisterVariable; } }
        }
        /// <summary>
        /// Table group wrapper. It receives the constructor's normalised prefix, so VisuFbElemTable
        /// becomes "VisuElems.VisuFbElemTable".
        /// </summary>
        private class TableIdentifiersImpl : ILibraryTableIdentifiers
        {
            private string _stPrefix;
            private ILibraryTableIdentifiers _base;
            public TableIdentifiersImpl(string stPrefix, ILibraryTableIdentifiers baseImpl)
            {
                _stPrefix = stPrefix;
                _base = baseImpl;
            }
            public string VisuFbElemTable { get { return _stPrefix + _base.VisuFbElemTable; } }
            public string VisuStructElementCallParam { get { return _stPrefix + _base.VisuStructElementCallParam; } }
        }
        /// <summary>
        /// Alarm table group wrapper, built with AlarmTablePrefix. Alarm gives
        /// "VisuElemsAlarm.Alarm".
        /// </summary>
        private class AlarmTableIdentifiersImpl : ILibraryAlarmTableIdentifiers
        {
            private string _stPrefix;
            private ILibraryAlarmTableIdentifiers _base;
            public AlarmTableIdentifiersImpl(string stPrefix, ILibraryAlarmTableIdentifiers baseImpl)
            {
                _stPrefix = stPrefix;
                _base = baseImpl;
            }
            public string VisuFbElemAlarmTabularElement { get { return _stPrefix + _base.VisuFbElemAlarmTabularElement; } }
            public string VisuStructAlarmTableElementCallParam3 { get { return _stPrefix + _base.VisuStructAlarmTableElementCallParam3; } }
            public string Alarm { get { return _stPrefix + _base.Alarm; } }
            public string IGeneratedCodeCallback { get { return _stPrefix + _base.IGeneratedCodeCallback; } }
            public string IAlarmMetaObjectStub3 { get { return _stPrefix + _base.IAlarmMetaObjectStub3; } }
            public string VisuFbAlarmMetaObjectStub { get { return _stPrefix + _base.VisuFbAlarmMetaObjectStub; } }
            /// <summary>
            /// The trace group has a property with the same plain name, but the prefixes differ:
            /// this one gives "VisuElemsAlarm.VisuFctSetFontInformation", the trace group gives
            /// "VisuElemTrace.VisuFctSetFontInformation".
            /// </summary>
            public string VisuFctSetFontInformation { get { return _stPrefix + _base.VisuFctSetFontInformation; } }
            public string VisuFctGetStringApproxMeasurer { get { return _stPrefix + _base.VisuFctGetStringApproxMeasurer; } }
            public string VisuFctGetAlarmStorageErrorCode { get { return _stPrefix + _base.VisuFctGetAlarmStorageErrorCode; } }
            public string IAlarmClass { get { return _stPrefix + _base.IAlarmClass; } }
            /// <summary>
            /// The version name gets the alarm prefix:
            /// "VisuElemsAlarm._ALARMMANAGER_VERSION_LARGEROREQUAL_3_5_7_0_".
            /// </summary>
            public string _ALARMMANAGER_VERSION_LARGEROREQUAL_3_5_7_0_ { get { return _stPrefix + _base._ALARMMANAGER_VERSION_LARGEROREQUAL_3_5_7_0_; } }
            public string ValueTypeBundle { get { return _stPrefix + _base.ValueTypeBundle; } }
            public string VisuFbServiceAlarmMetaObjectStub { get { return _stPrefix + _base.VisuFbServiceAlarmMetaObjectStub; } }
            public string VisuFbAlarmTableGeneratedCodeCallbackServiceBased { get { return _stPrefix + _base.VisuFbAlarmTableGeneratedCodeCallbackServiceBased; } }
            public string VisuFbAlarmBannerGeneratedCodeCallbackServiceBased { get { return _stPrefix + _base.VisuFbAlarmBannerGeneratedCodeCallbackServiceBased; } }
            public string VisuStructAlarmClassDescription { get { return _stPrefix + _base.VisuStructAlarmClassDescription; } }
            public string VisuStructAlarmGroupDescription { get { return _stPrefix + _base.VisuStructAlarmGroupDescription; } }
            public string VisuStructAlarmDescription { get { return _stPrefix + _base.VisuStructAlarmDescription; } }
        }
        /// <summary>
        /// Element info group wrapper with the normalised prefix. MaxSubElemCount gives
        /// "VisuElems.MaxSubElemCount".
        /// </summary>
        private class ElementInfoIdentifiersImpl : ILibraryElementInfoIdentifiers
        {
            private string _stPrefix;
            private ILibraryElementInfoIdentifiers _base;
            public ElementInfoIdentifiersImpl(string stPrefix, ILibraryElementInfoIdentifiers baseImpl)
            {
                _stPrefix = stPrefix;
                _base = baseImpl;
            }
            public string MaxSubElemCount { get { return _stPrefix + _base.MaxSubElemCount; } }
            public string SetFramePath { get { return _stPrefix + _base.SetFramePath; } }
            public string DataServerConfiguration { get { return _stPrefix + _base.DataServerConfiguration; } }
            public string DataSourcesConfiguration { get { return _stPrefix + _base.DataSourcesConfiguration; } }
            public string VisuVisibility { get { return _stPrefix + _base.VisuVisibility; } }
            public string AssignInitValues { get { return _stPrefix + _base.AssignInitValues; } }
            public string MouseDownHandlingInfo { get { return _stPrefix + _base.MouseDownHandlingInfo; } }
            public string GetDialogMemorySize { get { return _stPrefix + _base.GetDialogMemorySize; } }
            public string IsDialogOpaque { get { return _stPrefix + _base.IsDialogOpaque; } }
            public string DialogStructDefaultInit { get { return _stPrefix + _base.DialogStructDefaultInit; } }
            public string ResultServiceUnknown { get { return _stPrefix + _base.ResultServiceUnknown; } }
            public string ResultServiceParam { get { return _stPrefix + _base.ResultServiceParam; } }
            public string ResultOk { get { return _stPrefix + _base.ResultOk; } }
            public string NestedEditElement { get { return _stPrefix + _base.NestedEditElement; } }
            public string SetDialogFlags { get { return _stPrefix + _base.SetDialogFlags; } }
            public string SetDialogInterfaceValues { get { return _stPrefix + _base.SetDialogInterfaceValues; } }
        }
        /// <summary>
        /// Animation group wrapper. Its VisuFbAnalyzeTextVars and the top-level property of the
        /// same name both come out as "VisuElems.VisuFbAnalyzeTextVars".
        /// </summary>
        private class AnimationIdentifiersImpl : ILibraryAnimationFbIdentifiers
        {
            private string _stPrefix;
            private ILibraryAnimationFbIdentifiers _base;
            public AnimationIdentifiersImpl(string stPrefix, ILibraryAnimationFbIdentifiers baseImpl)
            {
                _stPrefix = stPrefix;
                _base = baseImpl;
            }
            public string VisuFbAnalyzeColorVars { get { return _stPrefix + _base.VisuFbAnalyzeColorVars; } }
            public string VisuFbAnalyzeTextPropertyVars { get { return _stPrefix + _base.VisuFbAnalyzeTextPropertyVars; } }
            public string VisuFbAnalyzeLookVars { get { return _stPrefix + _base.VisuFbAnalyzeLookVars; } }
            public string VisuFbAnalyzeStateVars { get { return _stPrefix + _base.VisuFbAnalyzeStateVars; } }
            public string VisuFbAnalyzeTextVars { get { return _stPrefix + _base.VisuFbAnalyzeTextVars; } }
        }
        /// <summary>
        /// Interface id wrapper. Visualization gives "VisuElems.Visualization".
        /// </summary>
        private class InterfaceIdsImpl : ILibraryInterfaceIds
        {
            private string _stPrefix;
            private ILibraryInterfaceIds _base;
            public InterfaceIdsImpl(string stPrefix, ILibraryInterfaceIds baseImpl)
            {
                _stPrefix = stPrefix;
                _base = baseImpl;
            }
            public string Visualization { get { return _stPrefix + _base.Visualization; } }
            public string VisualElement { get { return _stPrefix + _base.VisualElement; } }
            public string VisualizationDialog { get { return _stPrefix + _base.VisualizationDialog; } }
        }
        private class InterfacesImpl : ILibraryInterfaces
        {
            private string _stPrefix;
            private ILibraryInterfaces _base;
            public InterfacesImpl(string stPrefix, ILibraryInterfaces baseImpl)
            {
                _stPrefix = stPrefix;
                _base = baseImpl;
            }
            public string IVisualization { get { return _stPrefix + _base.IVisualization; } }
            public string IVisualElement { get { return _stPrefix + _base.IVisualElement; } }
            /// <summary>
            /// The plain group forwards this name to the plain set's IVisualisationDialog property.
            /// The result here is therefore "VisuElems.IVisualisationDialog", the same as the
            /// top-level IVisualisationDialog property.
            /// </summary>
            public string IVisualizationDialog { get { return _stPrefix + _base.IVisualizationDialog; } }
            public string IDialogManager { get { return _stPrefix + _base.IDialogManager; } }
            public string IVisuTextTranslator { get { return _stPrefix + _base.IVisuTextTranslator; } }
            public string IComplexElementCall { get { return _stPrefix + _base.IComplexElementCall; } }
        }
        #endregion
    }
}
