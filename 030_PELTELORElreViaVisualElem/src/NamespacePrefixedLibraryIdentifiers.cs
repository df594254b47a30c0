using System;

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
            // Both sub-objects are built in the constructor with the same normalized prefix as
            // this class.
            get { return _inputTagIdents; }
        }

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
            // Every name is the prefix plus the plain name from _base; with "VisuElems." this
            // gives "VisuElems.VisuStructClientData".
            get { return _stPrefix + _base.VisuStructClientData; }
        }

        /// <summary>
        /// Name of IVisualisationDialog interface
        /// </summary>
        public string IVisualisationDialog
        {
            get { return _stPrefix + _base.IVisualisationDialog; }
        }

        /// <summary>
        /// Name of IDialogManager interface
        /// </summary>
        public string IDialogManager
        {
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
            get { return _stPrefix + _base.Visu_DialogResult; }
        }
        #endregion


        /// <summary>
        /// Name of the EditBoxSuccess constant
        /// </summary>
        public string EditBoxSuccess
        {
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
            get { return _stPrefix + _base.VisuHandleInputEditboxOrDialog4; }
        }
        #endregion
        /// <summary>
        /// Set once in the constructor and never reassigned.
        /// </summary>
        ILibraryInputTagIdentifiers _inputTagIdents;
        ILibraryVersionVariables _versionIdents;
        /// <summary>
        /// The prefix
        /// </summary>
        private string _stPrefix;
        /// <summary>
        /// The prefix without its closing dot, empty when the prefix is empty; for "VisuElems." it
        /// is "VisuElems".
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
            // Whitespace is trimmed because the prefix goes straight into identifiers the compiler
            // sees, where leading or trailing blanks would show up.
            if (stPrefix == null)
                throw new ArgumentNullException("stPrefix");
            //gelegentlich werden führende und folgende leerzeichen vergessen zu trimmen tauchen bei der verwendung im compiler auf.
            stPrefix =stPrefix.Trim();
            //normalize prefix
            //emty or ends with "."
            if ((stPrefix.Length != 0) && (stPrefix.EndsWith(".") == false))
                stPrefix += ".";
            // After normalizing, the prefix is either empty or ends in exactly one added dot, so
            // "VisuElems" and "VisuElems." give the same result.
            _stPrefix = stPrefix;
            _stNamespace = (stPrefix.Length != 0) ? stPrefix.Substring(0,stPrefix.Length-1) : string.Empty;


            // The nested objects get the already normalized prefix, so their names match the
            // top-level ones.
            _inputTagIdents = new InputTagIdentifiersImpl(stPrefix, _base.InputTagIdentifiers);
            _versionIdents = new VersionIdentifiersImpl(stPrefix, _base.VersionIdentifiers);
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
            NamespacePrefixedLibraryIdentifiers id = obj as NamespacePrefixedLibraryIdentifiers;
            if (id == null)
                return false;
            // Prefixes are compared without case, so "visuelems." equals "VisuElems.".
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
            // Upper-casing the invariant way keeps the hash in step with the case-insensitive
            // Equals.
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
                // Only checked in debug builds; the outer constructor always passes a non-null
                // prefix and base.
                System.Diagnostics.Debug.Assert(stPrefix != null);
                System.Diagnostics.Debug.Assert(baseImpl != null);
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
                // With prefix "VisuElems." this gives
                // "VisuElems.VISU_ITC_TAG_EXECUTEAPPLICATION_CLIENT".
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
                // With prefix "VisuElems." this gives
                // "VisuElems._VISUELEMBASE_VERSION_LARGEROREQUAL_3_1_2_0_".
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
        }
        #endregion
    }
}
