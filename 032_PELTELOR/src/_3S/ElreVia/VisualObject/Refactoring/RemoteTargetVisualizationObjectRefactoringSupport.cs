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
    /// The remote target visualization object refactoring abilities.
    /// </summary>
    [TypeGuidAttribute( "{3A8A04E6-4125-4B8B-91E9-C721569D993F}" )]
    public class RemoteTargetVisualizationObjectRefactoringSupport : AbstractRefactoringSupport, ISupportExternalRefactoring
    {
        #region ISupportExternalRefactoringImpl implementation ...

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
            // Only the remote client object type itself is supported, and only when no embedded
            // object types are named.
            if ( typeof( IRemoteTargetVisualizationObject ).IsAssignableFrom( objectType ) )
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
        /// <param name="mo">The remote target visualization client object.</param>
        /// <param name="crossReferences">The cross references.</param>
        /// <returns>
        /// True, if a change was applied, otherwise false.
        /// </returns>
        public bool Perform( RefactoringExecutionPerformerEventArgs refactoringEvent, IMetaObject mo, ICrossRefCollection crossReferences )
        {
            bool bApplied = false;
            // Records positions already written, so the start screen is set at most once per call
            // even when several nodes point to it.
            Dictionary<long, object> perPositionDoneProcessingRecord = new Dictionary<long, object>();
            Dictionary<IVisualElem, object> perElemDoneProcessingRecord = new Dictionary<IVisualElem, object>();
            IDictionary<long, ICrossRefCollection> perPositionCollections = crossReferences.SplitByPositionId();
            
            IRemoteTargetVisualizationObject clientObject = mo.Object as IRemoteTargetVisualizationObject;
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

                        // Node position and offset are combined into one key so it can be compared
                        // with the fixed start screen position.
                        long lPosition = PositionHelper.CombinePosition(node.Position, node.PositionOffset);

                        // StartVisu
                        if ( VisualizationCrossReferenceProvider.STARTVISU_HARDCODED_POSITION == lPosition
                             && !perPositionDoneProcessingRecord.ContainsKey( lPosition ) )
                        {
                            IRemoteTargetVisualizationViewSettings settings = clientObject.ViewSettings;
                            if ( null != settings )
                            {
                                // The start screen is replaced by the new name as a whole, not by
                                // a text replacement at an offset.
                                settings.StartVisu = renameOperation.NewName;
                                bApplied = true;
                                // Recorded only after a successful write; without view settings
                                // the position stays open and later nodes can retry.
                                perPositionDoneProcessingRecord.Add( lPosition, null );
                            }
                        }
                    } // for each node
                } // for each collection
            }

            return bApplied;
        }

        #endregion ISupportExternalRefactoringImpl implementation ...
    }
}
