using System;
using System.Collections.Generic;

using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Attributes;

using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Core.Refactoring;

using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualObject.Refactoring
{
    /// <summary>
    /// The HMI visualization object refactoring abilities.
    /// </summary>
    [TypeGuidAttribute( "{CBB91B05-6D26-4428-8067-A73F96313D10}" )]
    public class HMIVisualizationObjectRefactoringSupport : AbstractRefactoringSupport, ISupportExternalRefactoring
    {
        #region ISupportExternalRefactoring implementation ...

        /// <summary>
        /// Gets whether the current provider supports renaming objects of the given type.
        /// </summary>
        /// <param name="operation">The operation type.</param>
        /// <param name="objectType">The type of the object to be renamed, must not be null.</param>
        /// <param name="embeddedObjectTypes">The types of specified embedded objects, may be null or empty.</param>
        /// <returns>
        /// True, if the provider supports renaming objects of the given type.
        /// </returns>
        public bool Supports( Type operation, Type objectType, Type[] embeddedObjectTypes )
        {
            // Only HMI visualization objects are supported, and only when no embedded object types
            // are named.
            if ( typeof( IHMIVisualizationObject ).IsAssignableFrom( objectType ) )
            {
                if ( null == embeddedObjectTypes
                    || 0 == embeddedObjectTypes.Length )
                {
                    return typeof( IRefactoringRenameSignatureOperation ).IsAssignableFrom( operation )
                           || typeof( IRefactoringRenameVariableOperation ).IsAssignableFrom( operation )
                           || typeof( IRefactoringRenameLanguageModelProvidingObjectOperation ).IsAssignableFrom( operation );
                }
            }

            return false;
        }

        /// <summary>
        /// Performs cross-reference changes given in the execution parameters.
        /// </summary>
        /// <param name="refactoringEvent">The refactoring event parameters.</param>
        /// <param name="mo">The HMI visualization object.</param>
        /// <param name="crossReferences">The existing cross references.</param>
        /// <returns>
        /// True, if a change was applied, otherwise false.
        /// </returns>
        public bool Perform( RefactoringExecutionPerformerEventArgs refactoringEvent, IMetaObject mo, ICrossRefCollection crossReferences )
        {
            bool bApplied = false;
            // Keeps the start screen from being renamed more than once when several nodes resolve
            // to the same position.
            Dictionary<long, object> perPositionDoneProcessingRecord = new Dictionary<long, object>();
            Dictionary<IVisualElem, object> perElemDoneProcessingRecord = new Dictionary<IVisualElem, object>();
            IDictionary<long, ICrossRefCollection> perPositionCollections = crossReferences.SplitByPositionId();

            IHMIVisualizationObject clientObject = mo.Object as IHMIVisualizationObject;

            if ( null != clientObject )
            {
                foreach ( ICrossRefCollection perPositionRefCol in perPositionCollections.Values )
                {
                    if ( null == perPositionRefCol )
                    {
                        continue;
                    }

                    foreach ( ICrossReferenceNode node in perPositionRefCol )
                    {
                        // implement the RenameSignatureOperation and the RenameVariableOperation of the compiler here
                        IRefactoringRenameOperation renameOperation = perPositionRefCol[ node ] as IRefactoringRenameOperation;
                        if ( null == renameOperation )
                        {
                            continue;
                        }

                        // The combined position is the key matched against the fixed start screen
                        // position.
                        long lPosition = PositionHelper.CombinePosition(node.Position, node.PositionOffset);

                        // StartVisu
                        if ( VisualizationCrossReferenceProvider.STARTVISU_HARDCODED_POSITION == lPosition
                             && !perPositionDoneProcessingRecord.ContainsKey( lPosition ) )
                        {
                            // The settings must implement the third settings interface to expose
                            // StartVisu; otherwise nothing is changed and false is returned.
                            ICommonVisualizationClientViewSettings3 settings = clientObject.CommonViewSettings as ICommonVisualizationClientViewSettings3;
                            if ( null != settings )
                            {
                                settings.StartVisu = renameOperation.NewName;
                                bApplied = true;
                                // Marked as done only after the new name was written, so a failed
                                // cast lets a later node try again.
                                perPositionDoneProcessingRecord.Add( lPosition, null );
                            }
                        }
                    } // for each node
                } // for each collection
            }

            return bApplied;
        }

        #endregion ISupportExternalRefactoring implementation ...
    }
}
