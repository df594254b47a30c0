/*
 * Holds one generated text assignment: the element name, the destination path, the string value
 * and a text-id flag. All four are set once in the constructor and only read afterwards. The
 * static IsTextVariable tells whether a variable path ends in one of the known text-variable
 * suffixes.
 */
using System;
namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>
    /// Value container for tree positions and attached texts.
    /// </summary>
    internal sealed class TextAssignment
    {
        /// <summary>
        /// Suffixes recognised by IsTextVariable. Matching is by ending only, so any path ending
        /// in, for example, "m_StaticTexts.pstToolTip" counts as a text variable.
        /// </summary>
        private static readonly string[] TEXT_VARIABLES = new string[] 
        {
            "m_StaticTexts.pstText",
            "m_StaticTexts.pstToolTip",
            "_pstTextId",
            "_pstTooltipId"
        };

        #region // ---------------------------------------------------------------- fields

        private string m_stElementName;
        private string m_stPath;
        private string m_stValue;
        private bool m_bTextID;
        #endregion // // ---------------------------------------------- fields

        internal TextAssignment(string stElementName, string stPath, string stValue, bool bTextID)
        {
            this.m_stElementName = stElementName;
            this.m_stPath = stPath;
            this.m_stValue = stValue;
            this.m_bTextID = bTextID;
        }

        internal bool IsTextID
        {
            get { return m_bTextID; }
        }

        internal string GetElementName()
        {
            return this.m_stElementName;
        }

        internal string GetPath()
        {
            return this.m_stPath;
        }

        internal string GetValue()
        {
            return this.m_stValue;
        }

        /// <summary>
        /// Checks if the passed path is a path to a string text
        /// </summary>
        /// <param name="variable">path to check</param>
        /// <returns></returns>
        internal static bool IsTextVariable(string variable)
        {
            // The loop stops at the first matching suffix and returns false when none matches. The
            // variable argument must not be null, because EndsWith is called on it.
            bool retVal = false;
            int i = 0;
            while (!retVal &&
                   i < TEXT_VARIABLES.Length)
            {
                if (variable.EndsWith(TEXT_VARIABLES[i]))
                {
                    retVal = true;
                }
                i++;
            }
            return retVal;
        }
    }
}
