using System;

namespace PELTELOR.ElreVia.VisuGenerated
{
    public static class TypeNodeAttributes
    {
        /// <summary>
        /// Attribute for parameter TypeNode. Can be set to allow using expression input for otherwise only
        /// selectable parameters.
        /// </summary>
        public const string ExpressionAllowed = "ExpressionAllowed";

        /// <summary>
        /// Attribute for parameter TypeNode. If set to true, an expression is required where text input 
        /// is allowed and constant input is enabled.
        /// </summary>
        public const string OnlyVarAccess = "OnlyVarAccess";

        /// <summary>
        /// Attribute for parameter TypeNode. Can be set to true to require input where text entry type 
        /// matches exactly.
        /// </summary>
        public const string ExactType = "ExactType";

        /// <summary>
        /// Attribute for parameter TypeNode. Can be set to be displayed as Visu_String type for otherwise
        /// non string types.
        /// </summary>
        public const string VisuTypeString = "Visu_TypeString";

        /// <summary>
        /// Attribute for parameter TypeNode. Set to the node that provides the complex element init code to 
        /// enable initialization input.
        /// </summary>
        public const string ComplexElementInitProvider = "visucodeconversion_complexelement_initprovider";

        /// <summary>
        /// Attribute for parameter TypeNode. Set to a boolean string TypeNode to enable the Variable/Constant toggle
        /// input with the string parameter as toggle associated parameter.
        /// </summary>
        public const string ParameterStringOf = "ParameterStringOf";

        /// <summary>
        /// Attribute for parameter TypeNode. For STRING parameters containing frame names only.
        /// Enables input validation to only accept correct frame names.
        /// </summary>
        public const string FrameReferences = "FrameReferences";

        /// <summary>
        /// Attribute for parameter TypeNode. For STRING parameters that accept any type.
        /// </summary>
        public const string StringAllowAnyType = "StringAllowAnyType";
    }
}
