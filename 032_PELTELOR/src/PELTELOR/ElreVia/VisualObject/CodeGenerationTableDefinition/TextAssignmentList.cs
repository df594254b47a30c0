using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>
    /// List-like container for text assignments and for generating the 
    /// declarations and assignments of the generated text constants.
    /// </summary>
    /// <remarks>
    /// Each member combines three pieces of information: 
    /// The element's name as used in the tree; the path that describes where
    /// the automatically generated text information ends up; and the value
    /// (which is a string by the way).
    /// </remarks>
    internal sealed class TextAssignmentList : List<TextAssignment>
    {
        /// <summary>
        /// Instance numbers are 1-based: assignment 0 becomes GEN_Instance_1. GetDeclarations and
        /// GetAssignments depend on using the same numbering.
        /// </summary>
        private string GetGeneratedInstanceName(int iWhichAssigmnent)
        {
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            stb.Append("GEN_Instance_").Append(iWhichAssigmnent + 1);
            return stb.ToString();
        }

        /// <summary>
        /// Declares one sized string constant per assignment, in list order. Returns null when the
        /// list is empty. The value is inserted unescaped, and its length sets the declared size.
        /// </summary>
        internal string[] GetDeclarations()
        {
            string[] result = null;
            System.Text.StringBuilder stb = null;
            TextAssignment oNTV = null;
            string sz = null;
            string sVarName = null;

            int iCount = Count;
            if (0 < iCount)
            {
                result = new string[iCount];
                for (int i = 0; i < iCount; i++)
                {
                    oNTV = this[i];
                    sz = oNTV.GetValue();

                    stb = new System.Text.StringBuilder();

                    sVarName = GetGeneratedInstanceName(i);

                    bool useUnicodeString = CompilerVersions.GE_V35_9_30
                                            && Utilities.GetCurrentVisuElemBaseVersion() >= new Version(3, 5, 9, 30)
                                            && VisualOptionsWatcher.Singleton.UseUnicodeStrings
                                            && (!CompilerVersions.GE_V35_11_10 || (!oNTV.IsTextID));

                    if (useUnicodeString)
                    {
                        stb.Append(sVarName).Append(" : WSTRING(");
                        stb.Append(sz.Length).Append(") := \"");
                        stb.Append(sz).Append("\";");
                    }
                    else
                    {
                        stb.Append(sVarName).Append(" : STRING(");
                        stb.Append(sz.Length).Append(") := '");
                        stb.Append(sz).Append("';");
                    }

                    result[i] = stb.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Generates the assignments of the generated text constants to their destinations.
        /// </summary>
        /// <param name="colIdx2colIdxRespectingSelection"></param>
        /// <returns></returns>
        internal string[] GetAssignments(Dictionary<int, int> colIdx2colIdxRespectingSelection)
        {
            Debug.Assert(colIdx2colIdxRespectingSelection != null, "colIdx2colIdxRespectingSelection != null");

            string[] result = null;
            StringBuilder stb = null;
            TextAssignment oNTV = null;
            string sVarPath = null;
            string sVarName = null;

            int iCount = Count;

            if (0 < iCount)
            {
                result = new string[iCount];
                for (int i = 0; i < iCount; i++)
                {
                    oNTV = this[i];
                    sVarPath = oNTV.GetElementName();

                    stb = new StringBuilder();
                    
                    // the path has to be replaced in different modes!
                    if (CompilerVersions.GE_V35_4)
                    {
                        /*
                         * the path contains the column-index, like "Columns.Column.[0].Template...."
                         * the column-index is replaced with the index of the shown columns.
                         */

                        int indexOfIndex = "Columns.Column.[".Length;
                        int indexOfBracket = 0;
                        while (Char.IsNumber(sVarPath[indexOfIndex + indexOfBracket]))
                        {
                            indexOfBracket ++;
                        }
                        string sColIndex = sVarPath.Substring(indexOfIndex, indexOfBracket);
                        int iIdx = Int32.Parse(sColIndex);

                        // replace the column_value with the 'corrected'
                        sVarPath = sVarPath.Replace(
                            "Columns.Column.[" + sColIndex, 
                            "mTempElemsSimple" + colIdx2colIdxRespectingSelection[iIdx].ToString());
                    }
                    else
                    {
                        sVarPath = sVarPath.Replace("Columns.Column.[", "mTempElemsSimple");
                    }

                    sVarPath = sVarPath.Replace("].Template", "[{0}].");
                    
                    sVarName = GetGeneratedInstanceName(i);
                    
                    stb.Append(sVarPath).Append(oNTV.GetPath());
                    stb.Append(" := ADR(").Append(sVarName).Append(");");

                    result[i] = stb.ToString();
                }
            }

            return result;
        }
    }
}
