/*
 * Groups generated statements by table row and emits guarded row code. AddAssignment appends each
 * statement to a per-row list, kept in insertion order. A dictionary maps each row index to that
 * list's slot. GetRowIndices reports the rows seen in ascending order, and GetAssignments joins
 * one row's statements. The static AddStatement is independent of that state: it writes one
 * statement wrapped in code that computes iCurrArrayIndex for a row and skips the statement when
 * the index is out of bounds.
 */
using System.Collections.Generic;
using System.Text;

using PELTELOR.ElreVia.VisualObject.CodeGeneration;
namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>
    /// Handles assignments in the cyclic function for template column dynamics.
    /// </summary>
    internal sealed class TemplateColumnAssignmentManager
    {
        private List<TemplateColumnRowAssignments> _lstTemplateColumnRowAssignments;
        /// <summary>
        /// Maps a row index to the slot of its list in _lstTemplateColumnRowAssignments. Entries
        /// are only ever added, so stored slots stay valid.
        /// </summary>
        private Dictionary<int, int> _htTemplateColumnRowAssignmentsIndex;

        internal TemplateColumnAssignmentManager()
        {
            _lstTemplateColumnRowAssignments = new List<TemplateColumnRowAssignments>();
            _htTemplateColumnRowAssignmentsIndex = new Dictionary<int, int>();
        }

        internal void AddAssignment(int iRowIndex, string stStatement)
        {
            TemplateColumnRowAssignments templateColumnRowAssignments = null;
            int iIndexInTemplateColumnRowAssignments = -1;
            if (_htTemplateColumnRowAssignmentsIndex.TryGetValue(iRowIndex, out iIndexInTemplateColumnRowAssignments))
            {
                templateColumnRowAssignments = _lstTemplateColumnRowAssignments[iIndexInTemplateColumnRowAssignments];
            }
            else
            {
                templateColumnRowAssignments = new TemplateColumnRowAssignments();
                // The new slot is the list count before the Add; for example, the third distinct
                // row gets slot 2.
                iIndexInTemplateColumnRowAssignments = _lstTemplateColumnRowAssignments.Count;
                _lstTemplateColumnRowAssignments.Add(templateColumnRowAssignments);
                _htTemplateColumnRowAssignmentsIndex.Add(iRowIndex, iIndexInTemplateColumnRowAssignments);
            }

            templateColumnRowAssignments.Add(stStatement);
        }

        internal int[] GetRowIndices()
        {
            List<int> result = new List<int>();
            foreach (int iRowIndex in _htTemplateColumnRowAssignmentsIndex.Keys)
            {
                result.Add(iRowIndex);
            }

            // Sorting gives a fixed ascending order, since the dictionary's key enumeration order
            // is not relied on.
            result.Sort();

            return result.ToArray();
        }

        internal string GetAssignments(int iRowIndex)
        {
            string stResult = string.Empty;

            TemplateColumnRowAssignments templateColumnRowAssignments = null;
            int iIndexInTemplateColumnRowAssignments = -1;
            if (_htTemplateColumnRowAssignmentsIndex.TryGetValue(iRowIndex, out iIndexInTemplateColumnRowAssignments))
            {
                templateColumnRowAssignments = _lstTemplateColumnRowAssignments[iIndexInTemplateColumnRowAssignments];

                StringBuilder sb = new StringBuilder();
                int iCount = templateColumnRowAssignments.Count;
                for (int i = 0; i < iCount; i++)
                {
                    sb.AppendLine(templateColumnRowAssignments[i]);
                }

                // Each statement is followed by a line break, so two statements "a" and "b" give
                // "a", newline, "b", newline. An unknown row yields an empty string.
                stResult = sb.ToString();
            }

            return stResult;
        }

        internal static void AddStatement(StringBuilder sb, int iRowIndex, string stStatement)
        {
            string stRowIndex = string.Format(" + {0}", iRowIndex);
            // Row 3 gives "... + pTable^.m_iFirstVisibleRow + 3;". On the newer compiler version,
            // row 0 drops the redundant " + 0".
            if (CompilerVersions.GE_V35_6 && iRowIndex == 0)
            {
                stRowIndex = string.Empty;
            }

            sb.AppendLine(string.Format("iCurrArrayIndex := pTable^.m_iFirstRowIndex + pTable^.m_iFirstVisibleRow{0};", stRowIndex));
            // The emitted text refers to pTable and iUpperArrayBound, which the surrounding
            // generated code has to declare.
            sb.AppendLine("IF iCurrArrayIndex >= pTable^.m_iFirstRowIndex AND iCurrArrayIndex <= iUpperArrayBound THEN");
            sb.AppendLine(stStatement);
            sb.AppendLine("END_IF");
        }
    }
}
