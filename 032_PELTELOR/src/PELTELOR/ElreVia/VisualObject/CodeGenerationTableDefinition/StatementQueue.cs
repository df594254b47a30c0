using System.Collections.Generic;
using System;

using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
namespace PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition
{
    /// <summary>
    /// Container for and processor of template column statements.
    /// </summary>
    /// <remarks>
    /// Statements are queued and, when dequeued, the dummy array name is replaced
    /// and the row related tokens are substituted for every visible row.
    /// <para>
    /// In addition, the template statements are collected here.
    /// </para>
    /// </remarks>
    internal sealed class StatementQueue : Queue<string>
    {
        /// <summary>
        /// Placeholder for the element name that gets replaced in the queued statements.
        /// </summary>
        internal static readonly string DUMMY_ELEMENT_NAME = "@@";
        /// <summary>
        /// The SEARCH_FOR and REPLACE_WITH entries pair up by index, so both arrays must keep the
        /// same order and length.
        /// </summary>
        internal static readonly string[] SEARCH_FOR =
            {
            DUMMY_ELEMENT_NAME + ".Columns.Column^[",
            "].Template"
        };
        /// <summary>
        /// For example, "@@.Columns.Column^[2].Template.x" becomes "mTempElemsSimple2[ROWINDEX].x".
        /// </summary>
        private static readonly string[] REPLACE_WITH =
            {
            "mTempElemsSimple",
            "[ROWINDEX]"
        };

        internal static readonly string INDEX_SUBSTRING = "INDEX";
        internal static readonly string ROWCONST_SUBSTRING = "$ROWCONST$";
        private static readonly string ROWINDEX_SUBSTRING = "ROWINDEX";

        #region // ---------------------------------------------------------------- fields

        /// <summary>
        /// Maintains source position information for position pragmas.
        /// </summary>
        private VisualSourcePosition _position;

        /// <remarks>
        /// Holds on to the amount of rows that are actually worked on.
        /// </remarks>
        private int _iCountVisibleRows;

        #endregion // // ---------------------------------------------- fields

        #region // ------------------------------------------------------------- methods

        /// <summary>
        /// Returns the statement with the lowest insertion index and removes it from the queue.
        /// </summary>
        /// <returns>a statement as a copy</returns>
        private string GetNextStatement()
        {
            return GetNextStatement(SEARCH_FOR, REPLACE_WITH);
        }

        /// <summary>
        /// As the default getter but working on different input once.
        /// </summary>
        /// <param name="rf_stSearchFor">
        /// The list of strings that gets replaced by editing the next statement.
        /// </param >
        /// <param name="rf_stReplaceWith">
        /// The list of replacements that are made per statement in the edit step.
        /// </param >
        private string GetNextStatement(string[] rf_stSearchFor, string[] rf_stReplaceWith)
        {
            // Returns null when the queue is empty or the arrays are invalid. Extra replacement
            // entries beyond the search list are ignored.
            string st = null;

            if (null == rf_stSearchFor || null == rf_stReplaceWith)
            {
                return null;
            }

            // Each search string needs a replacement at the same index; a shorter replacement list
            // is rejected.
            if (rf_stReplaceWith.Length < rf_stSearchFor.Length)
            {
                return null;
            }

            // Get the next statement and modify it, adding a semicolon where needed.
            if (Count > 0)
            {
                st = Dequeue();

                for (int i = 0; i < rf_stSearchFor.Length; i++)
                {
                    st = st.Replace(rf_stSearchFor[i], rf_stReplaceWith[i]);
                }

                // Every returned statement ends with exactly one semicolon added here, and only
                // when it is missing.
                if (!st.EndsWith(";"))
                {
                    System.Text.StringBuilder stb = new System.Text.StringBuilder();
                    stb.Append(st).Append(";");
                    st = stb.ToString();
                }
            }

            return st;
        }

        private string GetRowconstReplacement(int r_iCurrRowIndex)
        {
            // From V3.5.6 on, the index is computed once per row into iCurrArrayIndex by
            // AddStatement, so the token is replaced by that variable.
            if (CompilerVersions.GE_V35_6)
            {
                return "iCurrArrayIndex";
            }
            else
            {
                // For row 2 this gives "(pTable^.m_iFirstRowIndex + pTable^.m_iFirstVisibleRow +
                // 2)". The parentheses keep the sum intact inside larger expressions.
                System.Text.StringBuilder stb = new System.Text.StringBuilder();
                stb.Append("(pTable^.m_iFirstRowIndex + pTable^.m_iFirstVisibleRow + ");
                stb.Append(r_iCurrRowIndex);
                stb.Append(")");
                return stb.ToString();
            }
        }

        private string GetIndexReplacement(int r_iCurrRowIndex)
        {
            if (CompilerVersions.GE_V35_6)
            {
                return "iCurrArrayIndex";
            }
            else
            {
                // Unlike ROWCONST, this form has no parentheses; it is meant to stand inside array
                // brackets, where "INDEX]" is replaced.
                System.Text.StringBuilder stb = new System.Text.StringBuilder();
                stb.Append("pTable^.m_iFirstRowIndex + pTable^.m_iFirstVisibleRow + ");
                stb.Append(r_iCurrRowIndex);
                return stb.ToString();
            }
        }

        private string GetRowIndexReplacement(int r_iCurrRowIndex)
        {
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            stb.Append(r_iCurrRowIndex);
            return stb.ToString();
        }

        #endregion // // ------------------------------------------------------- methods

        #region + + + METHODS + + +

        internal void SetSourcePosition(VisualSourcePosition position)
        {
            _position = position;
        }

        internal string GetPositionPragma(ITypeNode node)
        {
            if (_position == null)
            {
                return String.Empty;
            }

            _position.SetTypeNodeId(node.IdNumber);
            return String.Format("{{p {0}}}", _position.Position);
        }

        /// <summary>
        /// Sets the number of rows that are worked on.
        /// </summary>
        /// <param name="r_iCountVisibleRows">
        /// The number of rows that are actually visible.
        /// </param>
        internal void SetCountVisibleRows(int r_iCountVisibleRows)
        {
            _iCountVisibleRows = r_iCountVisibleRows;
        }

        /// <summary>
        /// Dequeues one statement and expands it into one copy per visible row, where index i is
        /// row i. Returns null when the queue is empty. SetCountVisibleRows must be called first,
        /// or the array is empty.
        /// </summary>
        internal string[] GetNextStatements(ITableComplexElementDelegate del)
        {
            string st = GetNextStatement();
            string[] result = null;
            string r = null;
            string i = null;
            string ir = null;

            if (null != st)
            {
                result = new string[_iCountVisibleRows];

                for (int iCurrRowIndex = 0; iCurrRowIndex < _iCountVisibleRows; iCurrRowIndex++)
                {
                    r = GetRowconstReplacement(iCurrRowIndex);
                    i = GetIndexReplacement(iCurrRowIndex);
                    ir = GetRowIndexReplacement(iCurrRowIndex);

                    if (CompilerVersions.GE_V33_1_10)
                    {
                        string h = del.ReplaceTokenInString(st, ROWINDEX_SUBSTRING, ir);
                        h = del.ReplaceTokenInString(h, INDEX_SUBSTRING, i);
                        h = del.ReplaceTokenInString(h, ROWCONST_SUBSTRING, r);

                        result[iCurrRowIndex] = h;
                    }
                    else
                    {
                        result[iCurrRowIndex] = st.Replace(ROWINDEX_SUBSTRING + "]", ir + "]");
                        result[iCurrRowIndex] = result[iCurrRowIndex].Replace(INDEX_SUBSTRING + "]", i + "]");
                        result[iCurrRowIndex] = result[iCurrRowIndex].Replace(ROWCONST_SUBSTRING, r);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the next statement from the queue as string with searchFor replaced by replaceWith
        /// and the row tokens replaced.
        /// </summary>
        /// <param name="searchFor">List of strings to search for.</param>
        /// <param name="replaceWith">List of replacements.</param>
        /// <param name="del">ITableComplexElementDelegate for token replacement. Is used to replace ROWINDEX_SUBSTRING,
        /// INDEX_SUBSTRING and ROWCONST_SUBSTRING</param>
        /// <returns>String with replacements.</returns>
        internal string GetNextStatement(string[] searchFor, string[] replaceWith, ITableComplexElementDelegate del)
        {
            string temp = GetNextStatement(searchFor, replaceWith);
            string result = string.Empty;

            if (null != temp)
            {
                result = del.ReplaceTokenInString(temp, ROWINDEX_SUBSTRING, "i");
                result = del.ReplaceTokenInString(result, INDEX_SUBSTRING, "iCurrArrayIndex");
                result = del.ReplaceTokenInString(result, ROWCONST_SUBSTRING, "iCurrArrayIndex");
            }

            return result;
        }

        /// <summary>
        /// Dequeues all statements and collects those belonging to a template.
        /// </summary>
        /// <returns>string[]</returns>
        internal string[] GetTemplateStatements()
        {
            List<string> templateStatements = new List<string>();
            string owner = null;

            while (Count > 0)
            {
                owner = Dequeue();
                
                // The check is case-sensitive and matches "Template" anywhere in the statement,
                // not only the "].Template" segment.
                if (0 <= owner.IndexOf("Template"))
                {
                    for (int i = 0; i < SEARCH_FOR.Length; i++)
                    {
                        owner = owner.Replace(SEARCH_FOR[i], REPLACE_WITH[i]);
                    }

                    owner = owner.Replace("ROWINDEX", "{0}");

                    templateStatements.Add(owner);
                }
            }

            string[] result = null;
            if (0 < templateStatements.Count)
            {
                result = new string[templateStatements.Count];
                for(int i=0; i<templateStatements.Count;i++)
                {
                    result[i] = templateStatements[i];
                }
            }

            return result;
        }

        #endregion // + + + METHODS + + +
    }
}
