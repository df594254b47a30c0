using System;
using System.Collections.Generic;

using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Messages;

using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Core.Refactoring;

using PELTELOR.ElreVia.VisualElem;
using System.Diagnostics.CodeAnalysis;

namespace PELTELOR.ElreVia.VisualObject.Refactoring
{
    /// <summary>
    /// The abstract class that contains common functionality used by all providers.
    /// </summary>
    public abstract class AbstractRefactoringSupport
    {
        #region constants ...

        /// <summary>
        /// Suffix removed from unit conversion function block names to get the variable name used
        /// in expressions.
        /// </summary>
        private const string UNIT_CONVERSION_FB_SUFFIX = "_Impl";

        #endregion constants ...
        
        #region methods ...

        /// <summary>
        /// Strips a trailing "_Impl" if present, so "Conv_Impl" becomes "Conv"; other names are
        /// returned unchanged. The comparison is culture-sensitive and case-sensitive.
        /// </summary>
        private string DeriveUnitConversionVariableName( string stUnitConversionFbName )
        {
            if ( stUnitConversionFbName.EndsWith( UNIT_CONVERSION_FB_SUFFIX ) )
            {
                return stUnitConversionFbName.Substring( 0, stUnitConversionFbName.Length - UNIT_CONVERSION_FB_SUFFIX.Length );
            }
            return stUnitConversionFbName;
        }            

        /// <summary>
        /// Performs refactoring on hotkeys.
        /// </summary>
        /// <param name="hotkeys">The hotkeys.</param>
        /// <param name="renameOperation">The rename operation.</param>
        /// <param name="node">The cross reference node.</param>
        /// <returns>
        /// A flag whether new errors have occurred due to the refactoring, in which case a recompilation
        /// for checking references would be necessary. A value of <b>False</b> does not mean that e.g.
        /// no compiler instance has to be touched, but it has been ensured that no new errors are reported and
        /// no online change is necessary.
        /// </returns>
        protected bool PerformHotkeyRefactoring( IHotkeysConfiguration hotkeys, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node )
        {
            bool bErrorState = false;

            // The masked node position is the hotkey ID; for example with a mask of 0xFFFF, the
            // position 0x30005 selects hotkey 5.
            long handlerId = node.Position & hotkeys.IdRangeMask;
            
            ICollection<IHotkeyInput> configuredHotkeys = hotkeys.ConfiguredHotkeys;
            IHotkeyInput hotkeyInput = null;
            // The first hotkey with a matching ID is used; no match means nothing is renamed and
            // false is returned.
            foreach ( IHotkeyInput hotkeyCandidate in configuredHotkeys )
            {
                if ( hotkeyCandidate.Id == handlerId )
                {
                    hotkeyInput = hotkeyCandidate;
                    break;
                }
            }

            if ( null != hotkeyInput )
            {
                IExecuteStandardAction executeStandardAction = hotkeyInput.InputAction as IExecuteStandardAction;

                if ( null != executeStandardAction )
                {
                    // Only standard actions whose inner action supports renaming are refactored;
                    // anything else is left untouched without error.
                    IInputActionSupportsRefactoring refactoringSupport = executeStandardAction.InputAction as IInputActionSupportsRefactoring;
                    if ( null != refactoringSupport )
                    {
                        bErrorState |= refactoringSupport.Rename( renameOperation, node );
                    }
                }
            }

            return bErrorState;
        }

        /// <summary>
        /// Performs refactoring on hotkeys.
        /// </summary>
        /// <param name="hotkeys">The hotkeys.</param>
        /// <param name="refactoringHelper3">The refactoring helper instance.</param>
        /// <param name="refactoringEvent">The refactoring event parameters.</param>
        /// <param name="crossReferences">The cross references.</param>
        /// <param name="objectGuid">The affected visualization element.</param>
        /// <param name="node">The cross reference node.</param>
        /// <returns>
        /// A flag whether new errors have occurred due to the refactoring, in which case a recompilation
        /// for checking references would be necessary. A value of <b>False</b> does not mean that e.g.
        /// no compiler instance has to be touched, but it has been ensured that no new errors are reported and
        /// no online change is necessary.
        /// </returns>
        protected bool PerformHotkeyRefactoring( IHotkeysConfiguration hotkeys, IRefactoringHelper3 refactoringHelper3, RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, Guid objectGuid, ICrossReferenceNode node )
        {
            bool bErrorState = false;

            // Same ID lookup as the rename overload, but the inner action is refactored through
            // the generic interface with the full event context.
            long handlerId = node.Position & hotkeys.IdRangeMask;

            ICollection<IHotkeyInput> configuredHotkeys = hotkeys.ConfiguredHotkeys;
            IHotkeyInput hotkeyInput = null;
            foreach ( IHotkeyInput hotkeyCandidate in configuredHotkeys )
            {
                if ( hotkeyCandidate.Id == handlerId )
                {
                    hotkeyInput = hotkeyCandidate;
                    break;
                }
            }

            if ( null != hotkeyInput )
            {
                IExecuteStandardAction executeStandardAction = hotkeyInput.InputAction as IExecuteStandardAction;

                if ( null != executeStandardAction )
                {
                    IInputActionSupportsGenericRefactoring refactoringSupport = executeStandardAction.InputAction as IInputActionSupportsGenericRefactoring;
                    if ( null != refactoringSupport )
                    {
                        bErrorState |= refactoringSupport.Refactor( refactoringHelper3, refactoringEvent, crossReferences, objectGuid, node );
                    }
                }
            }

            return bErrorState;
        }

        /// <summary>
        /// Performs the replacing of the part, which considered as old name part within the expression. The replacing is based on the given <paramref name="node"/>
        /// exact text position and the corresponding <see cref="ICrossReferenceNode.MatchType"/>. Depending on the <paramref name="eMatchTypeExisting"/> the part, which considered as
        /// old name part within the expression, will be replaced through formats:
        /// <list type="bullet">
        /// <item><description><b>-</b> the <see cref="RenameOperation.OldName"/> through <see cref="RenameOperation.NewName"/></description></item>
        /// <item><description><b>-</b> the <see cref="ICrossReferenceNode.MatchText"/> through <see cref="RenameOperation.NewName"/></description></item>
        /// <item><description><b>-</b> the <see cref="ICrossReferenceNode2.ShadowedOldText"/> through <see cref="ICrossReferenceNode2.ShadowedNewText"/> with extended by whitespace. The extented whitespace regarding the
        /// <see cref="RenameOperation.OldName"/> and the <see cref="RenameOperation.NewName"/>. To stay inside an expression, the expression has to contain the <see cref="RenameOperation.OldName"/> directly succeeding to an operator.</description></item>
        /// </list>
        /// </summary>
        /// <param name="stExpression">The whole container value text.</param>
        /// <param name="renameOperation">The <see cref="RenameOperation"/>'s object.</param>
        /// <param name="node">The <see cref="ICrossReferenceNode"/>'s object.</param>
        /// <param name="eMatchTypeExisting">The additional <see cref="CrossReferenceMatchType"/>, which beside the checked expression for the existing name have to match additionally.</param>
        /// <param name="bUnitConversion">Flag whether the names are unit conversion function block names.</param>
        /// <param name="bDeviceParameter">Flag whether the name follows a device parameter prefix.</param>
        /// <returns>The renamed whole container text.</returns>
        protected string Replace( string stExpression, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node, CrossReferenceMatchType eMatchTypeExisting, bool bUnitConversion, bool bDeviceParameter )
        {
            string stOldStringRaw = string.Empty;
            string stNewStringRaw = string.Empty;

            // Shadowed nodes take both texts from the node itself; when the node does not provide
            // them, both stay empty and the expression comes back unchanged.
            if ( CrossReferenceMatchType.Shadowed == node.MatchType )
            {
                ICrossReferenceNode2 node2 = node as ICrossReferenceNode2;
                if ( null != node2 )
                {
                    stOldStringRaw = node2.ShadowedOldText;
                    stNewStringRaw = node2.ShadowedNewText;
                }
            }
            else if ( 0 != ( eMatchTypeExisting & node.MatchType ) )
            {
                stOldStringRaw = renameOperation.OldName;
                stNewStringRaw = renameOperation.NewName;

                if ( bUnitConversion )
                {
                    stOldStringRaw = DeriveUnitConversionVariableName( stOldStringRaw );
                    stNewStringRaw = DeriveUnitConversionVariableName( stNewStringRaw );
                }
            }

            // The length of the old text decides how many characters are cut out at the node
            // offset.
            int iOldNameLength = stOldStringRaw.Length;

            // check for unchanged node
            string stTargetSubStr = string.Empty;

            int iStartOfSubstrInsideExpr = node.PositionOffset;
            // When the expression is too short for the old text at the offset, the compared
            // substring stays empty and the expression is returned unchanged.
            if ( stExpression.Length >= node.PositionOffset + iOldNameLength )
            {
                if ( bDeviceParameter )
                {
                    // double colon rename is only done inside an evaluation
                    iStartOfSubstrInsideExpr = node.PositionOffset + ( "param::" ).Length;
                    if ( stExpression.Length >= iStartOfSubstrInsideExpr + iOldNameLength )
                    {
                        stTargetSubStr = stExpression.Substring( iStartOfSubstrInsideExpr, iOldNameLength );
                    }
                }
                else
                {
                    stTargetSubStr = stExpression.Substring( node.PositionOffset, iOldNameLength );
                }
            }

            // The text at the position must still equal the old name, ignoring case; otherwise the
            // node is treated as already changed and left as is.
            if ( stTargetSubStr.Equals( stOldStringRaw, StringComparison.OrdinalIgnoreCase ) )
            {
                // Example: "a + OldVar * 2" with offset 4, old "OldVar" and new "NewName" becomes
                // "a + NewName * 2"; the new text may differ in length.
                return stExpression.Substring( 0, iStartOfSubstrInsideExpr ) + stNewStringRaw + stExpression.Substring( iStartOfSubstrInsideExpr + iOldNameLength );
            }

            return stExpression;
        }

        /// <summary>
        /// Performs the replacing of the part, which considered as old name part within the expression. The replacing is based on the given <paramref name="node"/>
        /// exact text position and the corresponding <see cref="ICrossReferenceNode.MatchType"/>. Depending on the used <paramref name="eMatchTypeExisting"/> the part, which considered as
        /// old name part within the expression, will be replaced through formats:
        /// <list type="bullet">
        /// <item><description>- the <see cref="RenameOperation.OldName"/> through <see cref="RenameOperation.NewName"/></description></item>
        /// <item><description>- the <see cref="ICrossReferenceNode.MatchText"/> through <see cref="RenameOperation.NewName"/></description></item>
        /// <item><description>- the <see cref="ICrossReferenceNode2.ShadowedOldText"/> through <see cref="ICrossReferenceNode2.ShadowedNewText"/> with extended by whitespace. The extented whitespace regarding the
        /// <see cref="RenameOperation.OldName"/> and the <see cref="RenameOperation.NewName"/>. To stay inside an expression, the expression has to contain the <see cref="RenameOperation.OldName"/> directly succeeding to an operator.</description></item>
        /// </list>
        /// </summary>
        /// <param name="stExpression">The whole container value text.</param>
        /// <param name="renameOperation">The <see cref="RenameOperation"/>'s object.</param>
        /// <param name="node">The <see cref="ICrossReferenceNode"/>'s object.</param>
        /// <param name="eMatchTypeExisting">The additional <see cref="CrossReferenceMatchType"/>, which beside the checked expression for the existing name have to match additionally.</param>
        /// <returns>The renamed whole container text.</returns>
        protected string Replace( string stExpression, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node, CrossReferenceMatchType eMatchTypeExisting )
        {
            // Neither unit conversion nor device parameter handling.
            return Replace( stExpression, renameOperation, node, eMatchTypeExisting, false, false );
        }

        /// <summary>
        /// Performs the replacing of the part, which considered as old name part within the expression. The replacing is based on the given <paramref name="node"/>
        /// exact text position and the corresponding <see cref="ICrossReferenceNode.MatchType"/>. Depending on the <see cref="ICrossReferenceNode.MatchText"/>
        /// the part, which considered as old name part within the expression, will be replaced through formats:
        /// <list type="bullet">
        /// <item><description><b>-</b> the <see cref="RenameOperation.OldName"/> through <see cref="RenameOperation.NewName"/></description></item>
        /// <item><description><b>-</b> the <see cref="ICrossReferenceNode.MatchText"/> through <see cref="RenameOperation.NewName"/></description></item>
        /// <item><description><b>-</b> the <see cref="ICrossReferenceNode2.ShadowedOldText"/> through <see cref="ICrossReferenceNode2.ShadowedNewText"/> with extended by whitespace. The extented whitespace regarding the
        /// <see cref="RenameOperation.OldName"/> and the <see cref="RenameOperation.NewName"/>. To stay inside an expression, the expression has to contain the <see cref="RenameOperation.OldName"/> directly succeeding to an operator.</description></item>
        /// </list>
        /// </summary>
        /// <param name="stExpression">The whole container value text.</param>
        /// <param name="renameOperation">The <see cref="RenameOperation"/>.</param>
        /// <param name="node">The <see cref="ICrossReferenceNode"/>.</param>
        /// <returns>The renamed whole container text.</returns>
        protected string Replace( string stExpression, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node )
        {
            // Only exact cross-reference matches take the rename operation's names.
            return Replace( stExpression, renameOperation, node, CrossReferenceMatchType.Exact );
        }

        #endregion methods ...
    }
}
