using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    using PELTELOR.ElreVia.Core;
    using PELTELOR.ElreVia.Core.Commands;
    using PELTELOR.ElreVia.Core.Components;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.Core.OnlineHelp;
    using PELTELOR.ElreVia.Core.Views;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier.VisualElemPositionAccessor;
    using PELTELOR.ElreVia.VisualObject;
    using APEnvironment = PELTELOR.ElreVia.VisualEditor.APEnvironment;
    using Strings = PELTELOR.ElreVia.VisualEditor.Strings;

    #region MultiplierCommand
    /// <summary>
    /// Command to multiply visu elements by copying or mirroring 
    /// </summary>
    [TypeGuid("{984B26EE-E427-4C2F-836F-32A02F9A95E7}")]
    [AssociatedOnlineHelpTopic("core_Visualization.chm::/_visu_cmd_multiply_visualization_element.htm")]
    [AssociatedOnlineHelpTopic("core_Visualization.chm::/_visu_cmd_multiply_visu_element.htm")]           // Indirection by renaming the command ID necessary, because not ID but title is displayed in help contents view
    public class MultiplierCommand : IStandardCommand
    {
        #region constants
        /// <summary>
        /// Tokens users write into array indexes; each copy gets them replaced by its own index. A
        /// binding counts as an array binding only if it contains the first-dimension token.
        /// </summary>
        internal const string FIRSTDIM_PLACEHOLDER = "$FIRSTDIM$";
        internal const string SECONDDIM_PLACEHOLDER = "$SECONDDIM$";
        
        private const string MsgKeyMultiplyCommandNoArray_Error = "MultiplyCommandNoArray_Error";
        private const string MsgKeyMultiplyCommandIncompatibleArray_Error = "MultiplyCommandIncompatibleArray_Error";
        private const string MsgKeyMultiplyCommandInvalidVisuElement_Error = "MultiplyCommandInvalidVisuElement_Error";
        /// <summary>
        /// Passed as the second index for one-dimensional arrays, where the second token is absent
        /// and nothing is replaced.
        /// </summary>
        private const int UNUSED_INT_PARAM = -1;
        #endregion

        #region static fields
        /// <summary>
        /// Visu elements which are explicitely excluded form the multiplier command functionality.
        /// </summary>
        private static Dictionary<ElementDescription, object> s_htExplicitlyExcludedElements;
        #endregion

        #region ctor
        /// <summary>
        /// Excluded elements are matched by both element name and type name; a new exclusion needs
        /// both.
        /// </summary>
        static MultiplierCommand()
        {
            // Initialize hashtable with all visu elements NOT supported with this multiplier command
            s_htExplicitlyExcludedElements = new Dictionary<ElementDescription, object>();
            s_htExplicitlyExcludedElements.Add(new ElementDescription("AlarmTable", "VisuFbElemAlarmTable"), null);
            s_htExplicitlyExcludedElements.Add(new ElementDescription("AlarmBanner", "VisuFbElemAlarmBanner"), null);
            s_htExplicitlyExcludedElements.Add(new ElementDescription("ComboBoxInteger", "VisuFbComboBoxInteger"), null);
            s_htExplicitlyExcludedElements.Add(new ElementDescription("ComboBoxTable", "VisuFbComboBoxArray"), null);
            s_htExplicitlyExcludedElements.Add(new ElementDescription("Table", "VisuFbElemTable"), null);
            s_htExplicitlyExcludedElements.Add(new ElementDescription("Trace", "VisuFbElemRuntimeTrace"), null);
            s_htExplicitlyExcludedElements.Add(new ElementDescription("Trend", "VisuFbElemTrend"), null);                         // V2.3.CR0060: Add new trend functionality
            s_htExplicitlyExcludedElements.Add(new ElementDescription("LegendDisplayer", "VisuFbElemLegendDisplayer"), null);     // V2.3.CR0060: Add new trend functionality
            s_htExplicitlyExcludedElements.Add(new ElementDescription("DateRangeSelector", "VisuFbElemDateRangeSelector"), null); // V2.3.CR0060: Add new trend functionality
            s_htExplicitlyExcludedElements.Add(new ElementDescription("TimeSelector", "VisuFbElemTimeSelector"), null);           // V2.3.CR0060: Add new trend functionality
            s_htExplicitlyExcludedElements.Add(new ElementDescription("TextEditor", "VisuFbElemTextEditor"), null);               // V2.3.PCR0016: MC must not overwrite the text of the Text Editor element 
        }
        #endregion

        #region IBatchableCommand Members
        /// <summary>
        /// Gets the name of the command within the batch command structure.
        /// </summary>
        /// <value>The hierarchical name of the batch command.</value>
        public string[] BatchCommand
        {
            get
            {
                return new string[] { "visu", "mulitplyelements" };
            }
        }


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="arguments">The arguments of the command.</param>
        public void ExecuteBatch(string[] arguments)
        {
            IVisualElemCreator elementCreator = null;
            IVisualElem selectedElem = null;
            // The same check as Enabled is repeated here, because a batch call can arrive without
            // the menu state check.
            bool bExecutionOk = this.CanExecuteMultiplyCommand(out elementCreator, out selectedElem);
            List<IArrayConfigurationEntry> configuredArrays = null;

            if (bExecutionOk)
            {
                ICompoundVisualEditor visualEditor = APEnvironment.Engine.Frame.EditorViewInFront as ICompoundVisualEditor;

                if (null != visualEditor)
                {
                    try
                    {
                        // now further ensure that the visuelement's configuration depends on the common indexes
                        // check requirements regarding array variables
                        configuredArrays = this.AnalyzeArrayVariables(visualEditor, selectedElem);
                        // Zero arrays means no placeholders were found, so copies would all be
                        // identical and the command refuses.
                        switch (configuredArrays.Count)
                        {
                            case 0:
                                APEnvironment.MessageService.Error(Strings.MultiplyCommandNoArray_Error, MsgKeyMultiplyCommandNoArray_Error, null);
                                bExecutionOk = false;
                                break;

                            case 1:
                                break;

                            default:
                                // when there're multiple arrays they need to match in all dimensions
                                ArrayInformation arrayInfo1 = configuredArrays[0].ConfiguredArray;
                                bool bAllMatching = true;
                                int nIndex = 1;
                                // Stops at the first entry whose structure differs from the first;
                                // all arrays must share dimensions so one index pair fits every
                                // binding.
                                while (bAllMatching && nIndex < configuredArrays.Count)
                                {
                                    ArrayInformation arrayInfo2 = configuredArrays[nIndex].ConfiguredArray;
                                    bAllMatching = arrayInfo1.HasSameStructure(arrayInfo2);
                                    if (bAllMatching)
                                    {
                                        ++nIndex;
                                    }
                                }
                                if (!bAllMatching)
                                {
                                    APEnvironment.MessageService.Error(Strings.MultiplyCommandIncompatibleArray_Error, MsgKeyMultiplyCommandIncompatibleArray_Error, null);
                                    bExecutionOk = false;
                                }
                                // Overwrites the flag with the match result, so the error branch
                                // above and this line agree.
                                bExecutionOk = bAllMatching;
                                break;
                        }
                    }
                    catch (IncompatibleArrayException)
                    {
                        // IncompatibleArrayException is thrown from method GetConfigurationEntry(...) of TypeNodeArrayConfigurationEntry class
                        APEnvironment.MessageService.Error(Strings.MultiplyCommandIncompatibleArray_Error, MsgKeyMultiplyCommandIncompatibleArray_Error, null);
                        bExecutionOk = false;
                    }
                }
            }
            else
            {
                APEnvironment.MessageService.Error(Strings.MultiplyCommandInvalidVisuElement_Error, MsgKeyMultiplyCommandInvalidVisuElement_Error, null);
            }

            if (bExecutionOk)
            {
                // The dialog uses the first array's bounds; valid because all arrays were shown to
                // match.
                MultiplyElementDialog dlg = new MultiplyElementDialog(configuredArrays[0].ConfiguredArray);
                if (DialogResult.OK == dlg.ShowDialog(APEnvironment.FrameForm))
                {
                    this.ExecuteMultiplicationActions(selectedElem, dlg.Result, configuredArrays);
                }
            }
        }
        #endregion

        /// <summary>
        /// Determines whether the multiply command can be executed in the current environment.
        /// </summary>
        /// <param name="elementCreator">The visual element creator.</param>
        /// <param name="selectedElem">The selected visual element.</param>
        /// <returns>true if executable, else false.</returns>
        private bool CanExecuteMultiplyCommand(out IVisualElemCreator elementCreator, out IVisualElem selectedElem)
        {
            bool result = true;
            selectedElem = null;
            elementCreator = null;

            if (APEnvironment.Engine.Frame == null)
            {
                result = false;
            }

            // Need exactly one selected visualization element
            if (result)
            {
                // Only a single selected element is accepted; none or several disables the
                // command.
                ICompoundVisualEditor visualEditor = APEnvironment.Engine.Frame.EditorViewInFront as ICompoundVisualEditor;
                if (null != visualEditor && 1 == visualEditor.VisualEditor.SelectionCount)
                {
                    selectedElem = GetSelectedElement(visualEditor);
                }
                result = (selectedElem != null);
            }

            if (result)
            {
                IVisualElemCreatorFactory vecFactory = APEnvironment.CreateVisualElemCreatorFactory();
                try
                {
                    // Throws ArgumentException for elements the factory cannot handle; that is
                    // treated as not executable.
                    elementCreator = vecFactory.CreateInstance(selectedElem);

                    // V2.3.PCR0027 "Mulitplier Command enabled if the accessor is supported"
                    result = VisualElemPositionAccessorFactory.CreateInstance(elementCreator) != null;
                }
                catch (ArgumentException)
                {
                    result = false;
                }
            }

            // determine if the visu element is one of the explicitely excluded elements
            if (result)
            {
                ElementDescription elemDesc = new ElementDescription(selectedElem.ElementName, selectedElem.TypeName);
                // Checked last, since it needs a selected element.
                result = !s_htExplicitlyExcludedElements.ContainsKey(elemDesc);
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified configuration value contains array token (placeholder for variable indexes).
        /// If so, the corresponding <see cref="ArrayInformation"/> object is returned. 
        /// </summary>
        /// <param name="stConfigurationValue">The configuration value to determine the array info for.</param>
        /// <param name="editor">The editor (this editor is passed to <see cref="ArrayInformation.GetIfArray(IntPtr, Guid, string)"/>.</param>
        /// <returns><code>null</code> or the array information.</returns>
        private ArrayInformation DetermineArrayInformation(string stConfigurationValue, IEditor editor)
        {
            ArrayInformation arrayInfo = null;
            // Cheap text checks first, so the project lookup runs only for values that look like
            // indexed arrays with the first placeholder.
            if ((!string.IsNullOrEmpty(stConfigurationValue)) &&       // Configuration is not empty and
                (stConfigurationValue.Contains("[")) &&                // contains an array definition [..] and
                (stConfigurationValue.Contains(FIRSTDIM_PLACEHOLDER))) // uses placeholder for dynamic allocation of variable
            {
                arrayInfo = ArrayInformation.GetIfArray(editor.ProjectHandle, editor.ObjectGuid, stConfigurationValue);
            }
            return arrayInfo;
        }

        /// <summary>
        /// Processes the specified type node and its child nodes (recursively).
        /// If some array information can be determined they are added to <paramref name="lstArrayConfiguration"/>.
        /// </summary>
        /// <param name="editor">The editor (this editor is passed to <see cref="ArrayInformation.GetIfArray(IntPtr, Guid, string)"/>.</param>
        /// <param name="iIndexComplexInput">The index of complex input array.</param>
        /// <param name="typeNode">The type node.</param>
        /// <param name="lstArrayConfiguration">The list of processed arrays.</param>
        private void CheckTypeNode(IEditor editor, int iIndexComplexInput, ITypeNode typeNode, List<IArrayConfigurationEntry> lstArrayConfiguration)
        {
            var basicNode = typeNode as IBasicTypeNode;

            // type node is not a leaf node, therefore we need to determine further values of the sub nodes
            if (basicNode == null)
            {
                int iCount = typeNode.ChildCount;
                for (int i = 0; i < iCount; ++i)
                {
                    ITypeNode currTypeNode = typeNode.GetChild(i);
                    this.CheckTypeNode(editor, iIndexComplexInput, currTypeNode, lstArrayConfiguration);
                }
                // returning because we're done for this (parent) node
                return;
            }

            ArrayInformation arrayInfo = this.DetermineArrayInformation(basicNode.Value as string, editor);
            if (arrayInfo != default(ArrayInformation))
            {
                // The leaf is located later by complex input index and its CRC id, not by tree
                // position.
                lstArrayConfiguration.Add(new ComplexInputArrayConfigurationEntry(arrayInfo, iIndexComplexInput, typeNode.CRCIdNumber));
            }
        }

        /// <summary>
        /// Analyzes the array variables and initializes their corresponding configuration entry.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="elem">The visual element.</param>
        /// <returns></returns>
        private List<IArrayConfigurationEntry> AnalyzeArrayVariables(IEditor editor, IVisualElem elem)
        {
            // The casts here assume IVisualElem5; another element type throws.
            Debug.Assert(elem is IVisualElem5, "elem is IVisualElem5");
            IVisualElem5 veAccess = (IVisualElem5)elem;
            List<IArrayConfigurationEntry> lstArrayConfiguration = new List<IArrayConfigurationEntry>();

            // Parse member list
            for (int i = 0; i < veAccess.MemberList.Count; ++i)
            {
                IVisualElemMember member = veAccess.MemberList[i];
                ArrayInformation arrayInfo = this.DetermineArrayInformation(member.Value as string, editor);
                // Members are located later by id, so reordering the member list does not break
                // the entry.
                if (arrayInfo != default(ArrayInformation))
                {
                    lstArrayConfiguration.Add(new VisualElemMemberArrayConfigurationEntry(arrayInfo, member.Id));
                }
            }

            IInputConfiguration iconfig = elem.InputConfiguration;
            if (null != iconfig)
            {

                IInputEvent[] events = iconfig.InputEvents;
                IComplexInput[] complexInputs = iconfig.ComplexInputs;
                if (events != null)
                {
                    // Event and action loop indexes are stored in the entries, so the order of
                    // events and actions must not change between analysis and writing.
                    for (int iEventIndex = 0; iEventIndex < events.Length; ++iEventIndex)
                    {
                        IInputEvent ievent = events[iEventIndex];
                        IInputAction[] iactions = ievent.Actions;
                        if (null != iactions)
                        {
                            for (int iActionIndex = 0; iActionIndex < iactions.Length; ++iActionIndex)
                            {
                                IInputAction4 iaction = iactions[iActionIndex] as IInputAction4;
                                if (null == iaction)
                                {
                                    continue;
                                }

                                foreach (IInputCodeSnippet snippet in iaction.STSnippets)
                                {
                                    ArrayInformation arrayInfo = this.DetermineArrayInformation(snippet.Code, editor);
                                    if (arrayInfo != default(ArrayInformation))
                                    {
                                        lstArrayConfiguration.Add(new InputArrayConfigurationEntry(arrayInfo, iEventIndex, iActionIndex, snippet.Tag));
                                    }
                                }
                            }
                        }
                    }
                }

                // Parse the ITypeNode trees
                if (null != complexInputs)
                {
                    for (int iIndexComplexInput = 0; iIndexComplexInput < complexInputs.Length; ++iIndexComplexInput)
                    {
                        ITypeNodeTree typeNodeTree = complexInputs[iIndexComplexInput].DescriptionTree;

                        if (null != typeNodeTree)
                        {
                            ITypeNode[] arTypeNodes = typeNodeTree.TypeNodes;
                            if (null != arTypeNodes)
                            {
                                for (int iIndexType = 0; iIndexType < arTypeNodes.Length; ++iIndexType)
                                {
                                    this.CheckTypeNode(editor, iIndexComplexInput, arTypeNodes[iIndexType], lstArrayConfiguration);
                                }
                            }
                        }
                    }
                }
            }

            return lstArrayConfiguration;
        }

        /// <summary>
        /// Creates a copy of the given element.
        /// </summary>
        /// <param name="orgElement">The visu element to be copied.</param>
        /// <param name="config">The multiplier configuration.</param>
        /// <param name="arrayInformation">Information about configured arrays</param>
        /// <param name="bOnlySimulation">Parameter indicates if function is called only for count of elements arrangement simulation</param>
        /// <param name="bIndex1stDimOverflow">True, if 1st dimension index exceeds array boundaries</param>
        /// <param name="bIndex2ndDimOverflow">True, if 2nd dimension index exceeds array boundaries</param>
        /// <param name="visu">The configured visu object.</param>
        /// <param name="editor">The visu editor.</param>
        /// <param name="configuredArrays">The configured arrays within this element.</param>
        /// <param name="vel">The list of visu elements.</param>
        /// <returns>True, if copying element succeeds without problems (e.g. 1st or 2nd index exceeds its array maximum).</returns>
        internal static bool DuplicateElement(MultiplierResult config, ArrayInformation arrayInformation, out bool bIndex1stDimOverflow, out bool bIndex2ndDimOverflow, bool bOnlySimulation, 
            IVisualObject visu, VisualEditor editor, IVisualElem orgElement, List<IArrayConfigurationEntry> configuredArrays, IVisualElemList vel)
        {
            // Overflow flags only report that an index passed the array maximum; the caller does
            // not use them.
            bIndex1stDimOverflow = false;
            bIndex2ndDimOverflow = false;
            bool bResultOk = false;

            int nFirstDimIndex = config.StartIndex1stDim;
            int nSecondDimIndex = config.StartIndex2ndDim;

            // direction of arrangement; has to initialized with 0 for log function call, 
            // otherwise directions will be calculated incorrectly if nPosX / nPosY not equal 0
            int nDirectionX = 0;  
            int nDirectionY = 0;

            switch (config.ElementArrangement)
            {
                case EElementArrangement.FromTopLeft:
                    nDirectionX = 1;
                    nDirectionY = 1;
                    break;
                case EElementArrangement.FromTopRight:
                    nDirectionX = -1;
                    nDirectionY = 1;
                    break;
                case EElementArrangement.FromBottomLeft:
                    nDirectionX = 1;
                    nDirectionY = -1;
                    break;
                case EElementArrangement.FromBottomRight:
                    nDirectionX = -1;
                    nDirectionY = -1;
                    break;
                case EElementArrangement.FromLeft:
                    nDirectionX = 1;
                    nDirectionY = 0;
                    break;
                case EElementArrangement.FromRight:
                    nDirectionX = -1;
                    nDirectionY = 0;
                    break;
                case EElementArrangement.FromTop:
                    nDirectionX = 0;
                    nDirectionY = 1;
                    break;
                case EElementArrangement.FromBottom:
                    nDirectionX = 0;
                    nDirectionY = -1;
                    break;
            }

            // check element arrangement only if the configured visu element references a multi-dimensional array
            if (arrayInformation.Is2Dim)
            {
                nFirstDimIndex = config.StartIndex1stDim;
                bool bMax1stDimensionReached = false;
                bool bMax2ndDimensionReached = false;

                // Positions start at 1; position (1,1) is the original and is never duplicated.
                int nPosX = 1;
                int nPosY = 1;


                switch (config.ElementOrientation)
                {
                    case EElementOrientation.LineByLine:
                        // loop for all rows
                        nPosX = 1;
                        while (nPosX <= config.CountElementsX && !bMax1stDimensionReached)
                        {
                            nSecondDimIndex = config.StartIndex2ndDim;
                            bMax2ndDimensionReached = false;
                            // loop for all columns
                            nPosY = 1;

                            while (nPosY <= config.CountElementsY && !bMax2ndDimensionReached)
                            {
                                // The original keeps the start indexes; its placeholders are
                                // replaced afterwards by the undo action.
                                if (1 != nPosX || 1 != nPosY)
                                {
                                    if (!bOnlySimulation)
                                    {
                                        // duplicate and move element
                                        DuplicateElement(orgElement, visu, editor, config, configuredArrays, nFirstDimIndex, nSecondDimIndex, nPosX * nDirectionX, nPosY * nDirectionY, nDirectionX, nDirectionY);
                                    }
                                }

                                ++nPosY;
                                // The index only advances when another column follows, so the last
                                // column never triggers an overflow it does not use.
                                if (nPosY <= config.CountElementsY)
                                {
                                    nSecondDimIndex += config.Increment2ndDim;
                                    // Once the second index passes the maximum the inner loop ends
                                    // for this row; e.g. start 0, step 1, max 3 gives at most 4
                                    // columns.
                                    bMax2ndDimensionReached = (nSecondDimIndex > arrayInformation.Max2ndDimension);
                                    if (bMax2ndDimensionReached)
                                    {
                                        bIndex2ndDimOverflow = true;
                                    }
                                }
                            }

                            ++nPosX;
                            if (nPosX <= config.CountElementsX)
                            {
                                nFirstDimIndex += config.Increment1stDim;
                                bMax1stDimensionReached = (nFirstDimIndex > arrayInformation.Max1stDimension);
                                if (bMax1stDimensionReached)
                                {
                                    bIndex1stDimOverflow = true;
                                }
                            }
                        }
                        break;
                    // Same grid walked column first; the flag names are swapped here, but they
                    // still guard the inner and outer loop in the same way.
                    case EElementOrientation.ColumnByColumn:
                        // loop for all rows
                        nPosY = 1;
                        while (nPosY <= config.CountElementsY && !bMax2ndDimensionReached)
                        {
                            nSecondDimIndex = config.StartIndex2ndDim;
                            bMax1stDimensionReached = false;
                            // loop for all columns
                            nPosX = 1;

                            while (nPosX <= config.CountElementsX && !bMax1stDimensionReached)
                            {
                                if (1 != nPosX || 1 != nPosY)
                                {
                                    if (!bOnlySimulation)
                                    {
                                        // duplicate and move element
                                        DuplicateElement(orgElement, visu, editor, config, configuredArrays, nFirstDimIndex, nSecondDimIndex, nPosX * nDirectionX, nPosY * nDirectionY, nDirectionX, nDirectionY);
                                    }
                                }

                                ++nPosX;
                                if (nPosX <= config.CountElementsX)
                                {
                                    nSecondDimIndex += config.Increment2ndDim;
                                    // In this orientation the inner loop runs along X yet still
                                    // advances the second dimension.
                                    bMax1stDimensionReached = (nSecondDimIndex > arrayInformation.Max2ndDimension);
                                    if (bMax1stDimensionReached)
                                    {
                                        bIndex2ndDimOverflow = true;
                                    }
                                }
                            }

                            ++nPosY;

                            if (nPosY <= config.CountElementsY)
                            {
                                nFirstDimIndex += config.Increment1stDim;
                                bMax2ndDimensionReached = (nFirstDimIndex > arrayInformation.Max1stDimension);
                                if (bMax2ndDimensionReached)
                                {
                                    bIndex1stDimOverflow = true;
                                }
                            }
                        }
                        break;
                }

                bResultOk = true;
            }
            else if (arrayInformation.Is1Dim) // if it its a 1 dimensional array
            {
                // Starts one step below the start so the first pre-increment inside the loop lands
                // exactly on the start index.
                nFirstDimIndex = config.StartIndex1stDim - config.Increment1stDim;
                bool bMax1stDimensionReached = false;
                int nPosX = 0;
                int nPosY = 0;
                switch (config.ElementOrientation)
                {
                    case EElementOrientation.LineByLine:
                        // loop for all rows
                        nPosY = 1;
                        while (nPosY <= config.CountElementsY && !bMax1stDimensionReached)
                        {
                            // loop for all columns
                            nPosX = 1;
                            while (nPosX <= config.CountElementsX && !bMax1stDimensionReached)
                            {
                                // One-dimensional arrays are numbered through the whole grid; e.g.
                                // start 0, step 1, a 3 by 2 grid yields indexes 0 to 5.
                                nFirstDimIndex += config.Increment1stDim;
                                bMax1stDimensionReached = (nFirstDimIndex > arrayInformation.Max1stDimension);
                                if (bMax1stDimensionReached)
                                {
                                    bIndex1stDimOverflow = true;
                                }

                                if (1 != nPosX || 1 != nPosY)
                                {
                                    // A copy is skipped once the index passes the maximum, and the
                                    // loops then stop.
                                    if (!bOnlySimulation && !bMax1stDimensionReached)
                                    {
                                        // duplicate and move element
                                        DuplicateElement(orgElement, visu, editor, config, configuredArrays, nFirstDimIndex, UNUSED_INT_PARAM, nPosX * nDirectionX, nPosY * nDirectionY, nDirectionX, nDirectionY);
                                    }
                                }

                                ++nPosX;
                            }

                            ++nPosY;
                        }
                        break;
                    case EElementOrientation.ColumnByColumn:
                        nPosX = 1;
                        while (nPosX <= config.CountElementsX && !bMax1stDimensionReached)
                        {
                            nPosY = 1;
                            while (nPosY <= config.CountElementsY && !bMax1stDimensionReached)
                            {
                                nFirstDimIndex += config.Increment1stDim;
                                bMax1stDimensionReached = (nFirstDimIndex > arrayInformation.Max1stDimension);
                                if (bMax1stDimensionReached)
                                {
                                    bIndex1stDimOverflow = true;
                                }
                                if (1 != nPosX || 1 != nPosY)
                                {
                                    if (!bOnlySimulation && !bMax1stDimensionReached)
                                    {
                                        // duplicate and move element
                                        DuplicateElement(orgElement, visu, editor, config, configuredArrays, nFirstDimIndex, UNUSED_INT_PARAM, nPosX * nDirectionX, nPosY * nDirectionY, nDirectionX, nDirectionY);
                                    }
                                }

                                ++nPosY;
                            }
                            ++nPosX;

                        }
                        break;
                }
                bResultOk = true;
            }
            return bResultOk;
        }

        /// <summary>
        /// Executes the multiplication actions.
        /// </summary>
        /// <param name="orgElement">The visual element which is used to create copies from.</param>
        /// <param name="config">The configuration.</param>
        /// <param name="configuredArrays">The configured arrays available in this element.</param>
        private void ExecuteMultiplicationActions(IVisualElem orgElement, MultiplierResult config, List<IArrayConfigurationEntry> configuredArrays)
        {
            VisualEditor visEditor = VisualCommandHelper.CurrentOpenVisualEditorWithinCompoundElementList;
            
            // Saves before taking the object for modification so pending editor changes are not
            // lost.
            visEditor.Save(true);
            IMetaObject metaObj = visEditor.GetObjectToModify();
            bool bElementAdded = false;
            IVisualObject visu = (IVisualObject)metaObj.Object;
            IUndoManager undoManager = visEditor.UndoManager;
            try
            {
                if (undoManager != null)
                {
                    // All copies and the index update on the original form one compound undo step.
                    undoManager.BeginCompoundAction("MultiplierCommand");
                }
             
                // The first array stands for all, since they were checked to share one structure.
                ArrayInformation arrayInformation = configuredArrays[0].ConfiguredArray;
                
                // when adding new elements to the visual object we need to copy the visual element
                // and properly modify the input configuration.
                IVisualElemList vel = visEditor.CurrentVisualElemList;

                // create the copies, but determine if the maximum indexes were exceeded
                bool bIndex1overflow = false;
                bool bIndex2overflow = false;
                bElementAdded = DuplicateElement(config, arrayInformation, out bIndex1overflow, out bIndex2overflow, false, visu, visEditor, orgElement, configuredArrays, vel);
                // Relies on the original still being the only selected element after copies were
                // added.
                if (bElementAdded && (1 == vel.SelectedElements.Length))
                {
                    // if copies have been created -> add undoable action to also change the copy itself (selection of new copied element is important to correctly remember the element upon saving)
                    IUndoableAction action = new UpdateArrayConfigurationAction(visEditor, vel.SelectedElements[0], configuredArrays, config.StartIndex1stDim, config.StartIndex2ndDim);
                    action.Redo();
                    // Assumes an undo manager; if none exists this line throws after the copies
                    // were added.
                    undoManager.AddAction(action);
                }
            }
            finally
            {
                // The compound action is closed and the editor saved even when copying throws, so
                // the undo stack stays balanced.
                if (undoManager != null)
                {
                    undoManager.EndCompoundAction();
                }
                
                // Saves only as changed when copies were made.
                visEditor.Save(bElementAdded);
                if (bElementAdded)
                {
                    visEditor.UpdateAndInvalidate();
                }
            }
        }

        /// <summary>
        /// Finds the visual element member.
        /// </summary>
        /// <param name="iVisualElemMemberList">The i visual element member list.</param>
        /// <param name="lmMemberID">The member ID to search.</param>
        /// <returns>The visual element member, or <code>null</code> if the element was not found.</returns>
        private IVisualElemMember FindVisualElemMemberById(IVisualElemMemberList iVisualElemMemberList, long lmMemberID)
        {
            for (int i = 0; i < iVisualElemMemberList.Count; ++i)
            {
                if (iVisualElemMemberList[i].Id == lmMemberID)
                {
                    return iVisualElemMemberList[i];
                }
            }
            return null;
        }

        #region ICommand Members
        public Guid Category
        {
            get { return VisualEditorCommandCategory.Guid; }
        }

        public string Description
        {
            get { return Strings.MultiplyCommand_Description; }
        }

        public bool Enabled
        {
            get
            {
                IVisualElemCreator elementCreator = null;
                IVisualElem selectedElem = null;
                return this.CanExecuteMultiplyCommand(out elementCreator, out selectedElem);
            }
        }

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        #region Visibility
        /// <summary>
        /// Determine the visibility of the visual editor commands
        /// </summary>
        /// <param name="bContextMenu"> true for context menu, false for menu bar or  tool bar click</param>
        /// <returns></returns>
        public bool IsVisible(bool bContextMenu)
        {
            // V2.3.CR0072: Visibility depends on visual editor states only (selection is validated by Enabled property)
            return VisualCommandHelper.IsVisualEditorCommandVisible(bContextMenu);
        }
        #endregion

        #region Add / Remove UI
        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
        #endregion // Add / Remove UI

        #region UI Properties
        public System.Drawing.Icon LargeIcon
        {
            get { return SmallIcon; }
        }

        public string Name
        {
            get { return Strings.MultiplyCommand_Name; }
        }

        public System.Drawing.Icon SmallIcon
        {
            get { return APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.VisualEditor.Resources.MultiplyElementSmall.ico"); }
        }

        public string ToolTipText
        {
            get { return this.Description; }
        }

        #endregion // UI Properties
        #endregion

        /// <summary>
        /// Returns the selected element of the specified visual editor.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <returns>The selected element (<code>null</code> if no element was selected).</returns>
        private IVisualElem GetSelectedElement(ICompoundVisualEditor editor)
        {
            // Reads the object without opening it for modification; used only to inspect the
            // selection.
            IVisualObject visu = (IVisualObject)editor.GetObjectToRead().Object;
            Debug.Assert(visu.VisualElemList.SelectedElements.Length == 1, "Unexpected selection of visu elements");
            return visu.VisualElemList.SelectedElements[0];
        }

        /// <summary>
        /// Modifies the visual elem. The purpose of this method is to set individual array indexes specified with dim1 and dim2.
        /// </summary>
        /// <param name="elem">The visual elem.</param>
        /// <param name="configuredArrays">The configured arrays.</param>
        /// <param name="iIndex1stDim">The index of the 1st dimension.</param>
        /// <param name="iIndex2ndDim">The value of the 2nd dimension.</param>
        private static void ModifyVisualElem(IVisualElem elem, List<IArrayConfigurationEntry> configuredArrays, int iIndex1stDim, int iIndex2ndDim)
        {
            IVisualElem5 vel = (IVisualElem5)elem;
            for (int i = 0; i < configuredArrays.Count; ++i)
            {
                // for each array configured, replace the placeholder with the correct index
                string stValue = configuredArrays[i].GetConfigurationEntry(vel);
                if(!string.IsNullOrEmpty(stValue))
                {
                    // The same replacement as in the undo action, applied directly to new copies,
                    // which need no undo entry of their own.
                    stValue = stValue.Replace(FIRSTDIM_PLACEHOLDER, iIndex1stDim.ToString());
                    stValue = stValue.Replace(SECONDDIM_PLACEHOLDER, iIndex2ndDim.ToString());
                    configuredArrays[i].SetConfigurationEntry(vel, stValue);
                }
            }
        }

        /// <summary>
        /// Duplicates the specified element:
        /// 1. Copies new element using IVisualElemCreator.CreateVisualElement from a given template
        /// 2. Modifies a property of the new element depending on the arrangement in multiplier dialog with given offset (i.e. VisualElemPositionAccessor.Center and
        ///    VisualElemPositionAccessor.SurroundingRectangle)
        /// 3. Modifies properties of the element depending on array access with given indexes iIndex1stDim and iIndex2ndDim (i.e. VisualElem.InputConfiguration)
        /// </summary>
        /// <param name="templateElement">Template element (creator is based on this element to copy a new one)</param>
        /// <param name="visu">Visualization</param>
        /// <param name="visualEditor">Visual editor</param>
        /// <param name="config">Configuration parameters from multiplier dialog</param>
        /// <param name="configuredArrays">Array information of the old element</param>
        /// <param name="iIndex1stDim">First dimension index for array access in cloned element</param>
        /// <param name="iIndex2ndDim">Second dimension index for array access in cloned element</param>
        /// <param name="iPosX">Element counter in X-direction to be cloned</param>
        /// <param name="iPosY">Element counter in Y-direction to be cloned</param>
        /// <param name="iDirectionX">Multiplier direction of element cloning along the x-axis</param>
        /// <param name="iDirectionY">Multiplier direction of element cloning along the y-axis</param>
        private static void DuplicateElement(IVisualElem templateElement, IVisualObject visu, VisualEditor visualEditor, 
            MultiplierResult config, List<IArrayConfigurationEntry> configuredArrays, 
            int iIndex1stDim, int iIndex2ndDim, int iPosX, int iPosY, int iDirectionX, int iDirectionY)
        {
            // A fresh creator per copy, taken from the template, so position changes below affect
            // only this copy.
            IVisualElemCreator elemCreator = APEnvironment.CreateVisualElemCreatorFactory().CreateInstance(templateElement);
            IVisualElemPositionAccessor geomAccessor = VisualElemPositionAccessorFactory.CreateInstance(elemCreator);
            if (geomAccessor != null)
            {
                // Get element position and calculate border for new element
                Rectangle rect = geomAccessor.SurroundingRectangle;
                Point pCenter = geomAccessor.Center;
                // Handle inverted element
                if(0 > rect.Width)
                {
                    rect.X += rect.Width;
                    rect.Width = Math.Abs(rect.Width);
                }
                if(0 > rect.Height)
                {
                    rect.Y += rect.Height;
                    rect.Height = Math.Abs(rect.Height);
                }
                // Get original element size
                int iDx = rect.Width;
                int iDy = rect.Height;
                // Modify the marginal values of the visu element dependent on the arrangement
                iPosX -= iDirectionX;
                iPosY -= iDirectionY;
                // Calculate new position for the new element
                rect.Offset(iPosX * (iDx + config.HorizontalOffset), iPosY * (iDy + config.VerticalOffset));
                pCenter.Offset(iPosX * (iDx + config.HorizontalOffset), iPosY * (iDy + config.VerticalOffset));
                // Update position for new element
                geomAccessor.SurroundingRectangle = rect;
                geomAccessor.Center = pCenter;

                // Create new visualization element
                IVisualElem newElement = elemCreator.CreateVisualElement(visu.UniqueIdentifier);
                ((IVisualElem6)newElement).Id = ((IVisualObject3)visu).UniqueId;
                newElement.Identification = Guid.NewGuid();  // configured elements shall have a GUID, because there are no tan configurable visu elements with empty tan anymore

                // Set changed array indices of form $FIRSTDIM$ and $SECONDDIM$ with to real values
                ModifyVisualElem(newElement, configuredArrays, iIndex1stDim, iIndex2ndDim);

                // Add new element to visu editor
                visualEditor.AddVisualElement((IVisualElementCreator)null, newElement, false);
            }
        }
    }//class MultiplierCommand
    #endregion
}
