/*
 * Builds language-model statement trees for a visualization function block: per-user-group case
 * lists for input and visibility access checks, per-group element-index offsets, and the body of
 * the antialiasing lookup method. The three case-list helpers append one case per group id to a
 * list the caller passes in, and do not build the enclosing CASE statement themselves. The
 * antialiasing generator either fills in the method's implementation or removes the method. It
 * reports which of the two it did.
 */
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.TaskConfiguration;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.GenericImplementation;
using PELTELOR.ElreVia.ControllerProjectAccess;
using PELTELOR.ElreVia.ContentProcessing;
using PELTELOR.ElreVia.OnlineHelper;
using PELTELOR.ElreVia.VisualElem;
using Extension.Types;
using Functions;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    internal partial class CodeGenerationVisu
    {
        /// <summary>
        /// For each group in GroupsHasInput, appends a case labelled with that group id. Its body
        /// is a nested CASE on iElemenNr that sets retVal to FALSE for every element number listed
        /// for the group in ListInvisibleRight or ListVisibleRight.
        /// </summary>
        private void GenerateCaseListForHasInputAccess(List<int> GroupsHasInput, List<ICase> GroupCaseList,
            IExpression iElemenNr, IExpression retVal, List<UserGroupandElement> ListInvisibleRight,
            List<UserGroupandElement> ListVisibleRight)
        {
            // Holds the single inner case for the current group and is cleared at the end of each
            // iteration, so every nested CASE starts with exactly one case.
            List<ICase> EnableCnt_SwitchStatementCaseList = new List<ICase>();
            bool RetValueFalse = false;

            // Built once, outside the loop: every inner case reuses this same "retVal := FALSE"
            // sequence as its body.
            IExpression expr_RetValFalse = LMBuilder.CreateLiteralExpression(null, RetValueFalse);
            IStatement pAssignHasInput =
                LMBuilder.CreateAssignmentStatement(null, retVal, expr_RetValFalse);

            ISequenceStatement2 seqStatement_RetValue = LMHelp.CreateSequenceStatement(pAssignHasInput);

            List<IExpression> labelDisableValList = new List<IExpression>();
            List<IExpression> labelEnableValList = new List<IExpression>();

            foreach (int Groupid in GroupsHasInput)
            {
                // The outer label holds only the current group id, because the list is cleared
                // after each group.
                labelDisableValList.Add(LMBuilder.CreateLiteralExpression(null, (long)Groupid));
                ICaseLabelStatement GroupID_labelHasAccessStatement =
                    LMBuilder.CreateCaseLabelStatement(null, labelDisableValList);

                // The list should keep a group's entries adjacent, because every entry from the
                // first to the last match is taken. For groups [3,3,5,3] and group 3, indices 0 to
                // 3 are used, and that range includes the group-5 element.
                int pos = ListInvisibleRight.FindIndex(Entry =>
                {
                    return Entry.GroupId == Groupid;
                });

                // A group with no invisible-right entry adds nothing here, and the search
                // continues in the visible-right list.
                if (pos != -1)
                {
                    int Last = ListInvisibleRight.FindLastIndex(Entry =>
                    {
                        return Entry.GroupId == Groupid;
                    });
                    for (int posIndex = pos; posIndex <= Last; posIndex++)
                    {
                        UserGroupandElement element = ListInvisibleRight[posIndex];
                        labelEnableValList.Add(LMBuilder.CreateLiteralExpression(null, (long)element.ElementNo));
                    }
                }
                // Visible-right element numbers are appended to the same label list, after the
                // invisible-right ones, so one inner case covers both.
                pos = ListVisibleRight.FindIndex(Entry =>
                {
                    return Entry.GroupId == Groupid;
                });

                if (pos != -1)
                {
                    int Last = ListVisibleRight.FindLastIndex(Entry =>
                    {
                        return Entry.GroupId == Groupid;
                    });
                    for (int posIndex = pos; posIndex <= Last; posIndex++)
                    {
                        UserGroupandElement element = ListVisibleRight[posIndex];
                        labelEnableValList.Add(LMBuilder.CreateLiteralExpression(null, (long)element.ElementNo));
                    }
                }

                // If neither list has entries for this group, the label list is empty at this
                // point.
                ICaseLabelStatement enableLabelStatement =
                    LMBuilder.CreateCaseLabelStatement(null, labelEnableValList);
                ICase enableCase = LMBuilder.CreateCase(enableLabelStatement, seqStatement_RetValue);
                EnableCnt_SwitchStatementCaseList.Add(enableCase);

                // The nested CASE switches on the element number and contains only the one case
                // built above.
                IStatement lastCntSwitchStmt = LMBuilder.CreateCaseStatement(null, iElemenNr,
                        EnableCnt_SwitchStatementCaseList, null);
                ISequenceStatement2 seqStatement_last = LMHelp.CreateSequenceStatement(lastCntSwitchStmt);
                ICase disCase = LMBuilder.CreateCase(GroupID_labelHasAccessStatement, seqStatement_last);

                GroupCaseList.Add(disCase);
                // All three lists are reset so the next group builds its labels and inner case
                // from scratch.
                labelEnableValList.Clear();
                labelDisableValList.Clear();
                EnableCnt_SwitchStatementCaseList.Clear();
            }
        }


        /// <summary>
        /// Has the same structure as the input-access generator and writes retValVis := FALSE. Only
        /// entries from ListInvisibleRight supply the element numbers for each group's inner case.
        /// </summary>
        private void GenerateCaseListForHasVisibilityAccess(List<int> GroupsHasVisibility,
            List<ICase> GroupCaseListVis, IExpression iElemenNrVisibility, IExpression retValVis,
            List<UserGroupandElement> ListInvisibleRight, List<UserGroupandElement> ListVisibleRight)
        {
            List<ICase> EnableCnt_SwitchStatementCaseList_Vis = new List<ICase>();
            bool RetValueFalse = false;

            IExpression expr_RetValFalseVisibility = LMBuilder.CreateLiteralExpression(null, RetValueFalse);
            IStatement pAssignHasVisibility = LMBuilder.CreateAssignmentStatement(null, retValVis, expr_RetValFalseVisibility);
            ISequenceStatement2 seqStatement_RetValueVisibility = LMHelp.CreateSequenceStatement(pAssignHasVisibility);

            List<IExpression> labelDisableValList_Visibility = new List<IExpression>();
            List<IExpression> labelEnableValList_Visibility = new List<IExpression>();

            foreach (int Groupid in GroupsHasVisibility)
            {
                labelDisableValList_Visibility.Add(LMBuilder.CreateLiteralExpression(null, (long)Groupid));
                ICaseLabelStatement GroupID_labelHasVisibilityStatement =
                    LMBuilder.CreateCaseLabelStatement(null, labelDisableValList_Visibility);

                int pos = ListInvisibleRight.FindIndex(Entry =>
                {
                    return Entry.GroupId == Groupid;
                });

                if (pos != -1)
                {
                    int Last = ListInvisibleRight.FindLastIndex(Entry =>
                    {
                        return Entry.GroupId == Groupid;
                    });
                    for (int posIndex = pos; posIndex <= Last; posIndex++)
                    {
                        UserGroupandElement element = ListInvisibleRight[posIndex];
                        labelEnableValList_Visibility.Add(LMBuilder.CreateLiteralExpression(null, (long)element.ElementNo));
                    }
                }

                // When the group has no invisible-right entries, this label is built from an empty
                // list.
                ICaseLabelStatement visibiltyCaseLabelStatement =
                    LMBuilder.CreateCaseLabelStatement(null, labelEnableValList_Visibility);
                ICase visibilityAccessCase = LMBuilder.CreateCase(visibiltyCaseLabelStatement, seqStatement_RetValueVisibility);

                EnableCnt_SwitchStatementCaseList_Vis.Add(visibilityAccessCase);
                IStatement lastCntSwitchStmt_Visibility = LMBuilder.CreateCaseStatement(null, iElemenNrVisibility,
                        EnableCnt_SwitchStatementCaseList_Vis, null);
                ISequenceStatement2 seqStatement_last_Visibility = LMHelp.CreateSequenceStatement(lastCntSwitchStmt_Visibility);
                // The outer case is labelled with the group id and wraps the nested CASE on
                // iElemenNrVisibility.
                ICase disabilityCaseVisibility =
                    LMBuilder.CreateCase(GroupID_labelHasVisibilityStatement, seqStatement_last_Visibility);
                GroupCaseListVis.Add(disabilityCaseVisibility);
                labelEnableValList_Visibility.Clear();
                labelDisableValList_Visibility.Clear();
                EnableCnt_SwitchStatementCaseList_Vis.Clear();
            }
        }

        /// <summary>
        /// Appends one case per entry, labelled with its group id, whose body subtracts that
        /// group's offset from iElemenIndex in place.
        /// </summary>
        private void GenerateCaseListForGroupOffset(List<ICase> GroupOffsetCaseList,
            List<GroupIdAndOffset> GroupIdAndOffset, IExpression iElemenID, IExpression iElemenIndex)
        {
            List<IExpression> labelValList = new List<IExpression>();

            foreach (GroupIdAndOffset element in GroupIdAndOffset)
            {
                // Example: with _iOffset 20 and an incoming index of 25, the generated assignment
                // leaves iElemenIndex at 5.
                IExpression eq = LMBuilder.CreateOperatorExpression(null, Operator.Minus, iElemenIndex,
                    LMBuilder.CreateLiteralExpression(null, (long)element._iOffset));
                IStatement assign = LMBuilder.CreateAssignmentStatement(null, iElemenIndex, eq);
                labelValList.Add(LMBuilder.CreateLiteralExpression(null, (long)element._iGroupId));
                ICaseLabelStatement labelValStatment = LMBuilder.CreateCaseLabelStatement(null, labelValList);
                ICase negOffsetCase = LMBuilder.CreateCase(labelValStatment, LMHelp.CreateSequenceStatement(assign));
                GroupOffsetCaseList.Add(negOffsetCase);
                // Cleared so each case label carries only its own group id.
                labelValList.Clear();
            }
        }

        /// <summary>
        /// Returns true when it generated the IsAntialiasingInactive body, and false when it
        /// removed that method from _visuFb.
        /// </summary>
        private bool GenerateIsAntialiasingInactiveIfNeeded()
        {
            bool generatedAntialiasingChecks = false;
            // Generation needs both the GE_V35_12 compiler flag and at least one group. A null
            // GroupsWithInactiveAntialiasing counts as zero groups and leads to removal.
            if (CompilerVersions.GE_V35_12 && (_context.GroupsWithInactiveAntialiasing?.Count ?? 0) > 0)
            {
                generatedAntialiasingChecks = true;
                Method method = _visuFb.GetMethod("IsAntialiasingInactive");
                // The first input argument is the switch value, and the second is used as the
                // array index in each case.
                IExpression tgtElementNrExpr = GetNthInputArgument(method, 0);
                IExpression resultVarExpr = GetNthInputArgument(method, 1);

                List<ICase> caseList = new List<ICase>();
                foreach (var groupElement in _context.GroupsWithInactiveAntialiasing)
                {
                    // Item2 of each tuple serves as both the case label and the suffix of the
                    // per-group array name.
                    IExpression groupIdExpr = LMBuilder.CreateLiteralExpression(null, (long)groupElement.Item2);
                    List<IExpression> groupIdExpressions = new List<IExpression>
                    {
                        groupIdExpr,
                    };
                    ICaseLabelStatement groupIdCaseLabel =
                        LMBuilder.CreateCaseLabelStatement(null, groupIdExpressions);

                    // The array name is built from the group id: group 4 reads
                    // _axGenAntialisingInactive_4.
                    IExpression inactiveArray = LMBuilder.CreateVariableExpression(null,
                        $"_axGenAntialisingInactive_{groupElement.Item2}");
                    IExpression inactiveArrayAccess =
                        LMBuilder.CreateIndexAccessExpression(null, inactiveArray, resultVarExpr);

                    // The result goes to the variable named IsAntialiasingInactive. This is the
                    // same name passed to RemoveMethod in the other branch.
                    IExpression retVar = LMBuilder.CreateVariableExpression(null,
                        nameof(Method.DefineIsAntialiasingInactiveMethod.IsAntialiasingInactive));

                    IExpressionStatement assignment =
                        LMBuilder.CreateAssignmentStatement(null, retVar, inactiveArrayAccess);

                    ISequenceStatement2 caseBody = LMBuilder.CreateSequenceStatement(null);
                    caseBody.AddStatement(assignment);
                    ICase currentCase = LMBuilder.CreateCase(groupIdCaseLabel, caseBody);
                    caseList.Add(currentCase);
                }

                // One CASE on the first input argument, with one case per group, becomes the whole
                // method body, replacing any previous Implementation.
                ICaseStatement caseStmt =
                    LMBuilder.CreateCaseStatement(null, tgtElementNrExpr, caseList, null);

                ISequenceStatement2 fbBody = LMBuilder.CreateSequenceStatement(null);

                fbBody.AddStatement(caseStmt);

                method.Implementation = fbBody;
            }
            else
            {
                // When there is nothing to generate, the method is removed instead of being left
                // with an empty body.
                _visuFb.RemoveMethod(nameof(Method.DefineIsAntialiasingInactiveMethod.IsAntialiasingInactive));
            }

            return generatedAntialiasingChecks;
        }
    }
}
