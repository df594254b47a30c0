using System;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Impementation of the ILibraryIdentifiers interface for
    /// the old publish symbols handling
    /// </summary>
    internal class PublishSymbolsLibraryIdentifiers : ILibraryIdentifiers
    {
        /// <summary>
        /// Both helper objects carry no state and are created once per instance; the prefixed
        /// variant wraps them.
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
            // These plain names are the unprefixed form; NamespacePrefixedLibraryIdentifiers
            // builds its names by putting its prefix in front of each of them.
            get { return "VisuStructClientData"; }
        }

        /// <summary>
        /// Name of IVisualisationDialog interface
        /// </summary>
        public string IVisualisationDialog
        {
            get { return "IVisualisationDialog"; }
        }

        /// <summary>
        /// Name of IDialogManager interface
        /// </summary>
        public string IDialogManager
        {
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
            // Already qualified by its constant list, so in the prefixed scheme it becomes prefix
            // plus "Visu_Constants.EDITBOX_SUCCESS", for example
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
            // Every instance of this type returns the same names, so any two instances count as
            // equal; the factory relies on this to see that nothing changed.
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
            // Equals treats every instance of this type as equal.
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
                // Tag names are plain identifiers here; the prefixed scheme adds its prefix in
                // front of each.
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
                // Each name is a compiler define that stands for "library version at least X"; the
                // digits in the member name must match the text of the define.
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
        }
        #endregion
    }
}
