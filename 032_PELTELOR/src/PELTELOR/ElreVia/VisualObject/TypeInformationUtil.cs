namespace PELTELOR.ElreVia.VisualObject
{
    using System;
    using System.Collections.Generic;

    using PELTELOR.ElreVia.Core.DeclarationModel;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// Provides helper methods for determining type information like the known types.
    /// </summary>
    internal static class TypeInformationUtil
    {
        /// <summary>
        /// A set of the known numeric types.
        /// </summary>
        private static HashSet<string> s_numericTypes;

        /// <summary>
        /// A set of the types that are scalar but not numeric (numeric types are in s_numericTypes).
        /// </summary>
        private static HashSet<string> s_otherScalarTypes;

        /// <summary>
        /// Initializes static members of the <see cref="TypeInformationUtil"/> class.
        /// </summary>
        static TypeInformationUtil()
        {
            // Both sets compare without regard to case, so "int" and "Int" match "INT" just as the
            // declared name does.
            s_numericTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            s_otherScalarTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            s_numericTypes.Add("SINT");
            s_numericTypes.Add("USINT");
            s_numericTypes.Add("BYTE");
            s_numericTypes.Add("INT");
            s_numericTypes.Add("UINT");
            s_numericTypes.Add("WORD");
            s_numericTypes.Add("DINT");
            s_numericTypes.Add("UDINT");
            s_numericTypes.Add("DWORD");
            s_numericTypes.Add("LINT");
            s_numericTypes.Add("ULINT");
            s_numericTypes.Add("LWORD");
            s_numericTypes.Add("REAL");
            s_numericTypes.Add("LREAL");

            // The scalar check looks at both sets; a type must be in exactly one of them so the
            // numeric check stays correct.
            s_otherScalarTypes.Add("STRING");
            s_otherScalarTypes.Add("WSTRING");
            s_otherScalarTypes.Add("BOOL");
            s_otherScalarTypes.Add("TIME");
            s_otherScalarTypes.Add("DATE");
            s_otherScalarTypes.Add("DATE_AND_TIME");
            s_otherScalarTypes.Add("TIME_OF_DAY");
        }

        /// <summary>
        /// Determines whether the specified node's VisuValue is numeric (i.e. its type is one of the numeric types).
        /// The function might fail if the type is unknown or its name is not unique.
        /// </summary>
        /// <param name="node">The node whose type should be checked.</param>
        /// <returns>Whether the node's VisuValue has a numeric type.</returns>
        internal static bool IsNumericNodeType(IBasicTypeNode node)
        {
            // A node with no resolved type counts as not numeric instead of throwing; only the
            // bare type name is compared, so a qualified or aliased name is not found.
            return (node.Type != null) && s_numericTypes.Contains(node.Type.Name);
        }

        /// <summary>
        /// Determines whether the specified type is scalar.
        /// </summary>
        /// <param name="stType">Name of the type.</param>
        /// <returns><c>true</c> if the specified type is scalar; otherwise, <c>false</c>.</returns>
        internal static bool IsScalarDataType(string stType)
        {
            // Null or empty names are not scalar, which keeps HashSet.Contains from being called
            // with null.
            if (string.IsNullOrEmpty(stType))
            {
                return false;
            }
            
            return s_numericTypes.Contains(stType) || s_otherScalarTypes.Contains(stType);
        }
    }
}
