/*
 * Selects visual elements from encoded source positions, opens the background editor, and runs the
 * standard edit commands, including clipboard copy, cut and paste of visual elements. InternSelect
 * unpacks a position, finds the element, offers to update its data arrays when offline, picks a
 * property view node by the kind of position, and focuses that node with an optional character
 * range. Copying writes each selected element and its hotkeys into a binary archive and puts the
 * bytes on the clipboard. Paste reads them back through PasteFromStream, which gives each element
 * new identities, filters, shifts and adds it inside one compound undo action. Copy and cut reset
 * the shared _nPasteOffset to zero and each paste adds PASTE_OFFSET to it, so repeated pastes land
 * further and further shifted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElem.XYChart;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
    public partial class VisualEditor : UserControl, IVisualEditor3
    {
        /// <summary>
        /// Returns true unless a character range was requested and the property view did not keep
        /// it. A negative element number that is not a background position does nothing and still
        /// returns true. The element is found first, then at most one kind of position (type node,
        /// configured input, element name, element-specific) chooses the property node that gets
        /// the focus.
        /// </summary>
        private bool InternSelect(long nPosition, int nLength)
        {
            bool bSelected = true;
            // Set only when the XY chart node of a config page is chosen, and then the read-back
            // check of the edit offset further down is skipped.
            bool bSetOpenPropertyViewFlag = false; // true for XY-Chart
            IVisualSourcePosition8 pos = APEnvironment.CreateVisualSourcePosition();
            int nCharPosition = 0;
            {
                long l = 0;
                short s = 0;
                // The packed position holds the long source position and a short character offset.
                // Only the short part becomes the start character of the range.
                PositionHelper.SplitPosition(nPosition, out l, out s);
                nCharPosition = s;
                pos.Position = l;
            }
            short nVisuElemNr = pos.ElementNumber;
            // Background positions are reached only when the element number is negative or the
            // element list is empty.
            if (nVisuElemNr >= 0 && CurrentVisualElemList.Count > 0)
            {
                Focus();
                // Clears the selection first, so the found element ends up as the only selected
                // one.
                CurrentVisualElemList.SelectAll(false);

                IVisualElem visuElem = null;
                IVisualElem visuListElem = null;
                // Lists whose first element is an IVisualElem6 are searched by element ID, which
                // also fills visuListElem. Otherwise the element number is used as a plain index
                // and visuListElem stays null.
                if (CurrentVisualElemList[0] is IVisualElem6)
                {
                    FindElementById(nVisuElemNr, out visuElem, out visuListElem);
                }
                else
                {
                    // An index past the end leaves visuElem null: nothing is selected, but the
                    // control is still invalidated below.
                    if (nVisuElemNr < CurrentVisualElemList.Count)
                    {
                        visuElem = CurrentVisualElemList[nVisuElemNr];
                    }
                }

                if (visuElem != null && visuElem.DescriptionTree != null)
                {
                    // The returned root node is not used. The call is made only for its effect on
                    // the element before property nodes are looked up.
                    visuElem.GetPropertyRootNode();
                }

                IPropertyViewNode pn = null;
                if (visuElem != null)
                {
                    ushort nConfigPageId;
                    
                    // Check whether all data arrays of the opened element
                    // conforms to the mapped variable declaration. If not
                    // ask the user for updating them.
                    if (!IsOnline())
                    {
                        bool updateHasTakenPlace = false;

                        if ("Table".Equals(visuElem.ElementName) && "VisuFbElemTable".Equals(visuElem.TypeName))
                        {
                            ITableElementDataArrayUpdater visuFbTableTypeListener = APEnvironment.CreateDataArrayComplexPropertyChangeListener();

                            if ((visuFbTableTypeListener != null)
                                && visuFbTableTypeListener.HasArrayDeclarationChanged(visuElem, _metaObject.ObjectGuid))
                            {
                                // The prompt defaults to No, so the arrays change only when the
                                // user explicitly agrees.
                                if (PromptResult.Yes == APEnvironment.MessageService.Prompt(Strings.UpdateDataArray_Question, PromptChoice.YesNo, PromptResult.No, "VisualEditor_UpdateDataArray_Question_Prompt"))
                                {
                                    visuFbTableTypeListener.UpdateDataArray(visuElem, _metaObject.ObjectGuid);
                                    updateHasTakenPlace = true;
                                }
                            }
                        }
                        else
                        {
                            if (TableElementDataArrayUpdater.HasArrayDeclarationChanged(visuElem, _metaObject.ObjectGuid))
                            {
                                if (PromptResult.Yes == APEnvironment.MessageService.Prompt(Strings.UpdateDataArray_Question1, PromptChoice.YesNo, PromptResult.No, "VisualEditor_UpdateDataArray_Question1_Prompt"))
                                {
                                    _tableElementDataArrayUpdater.UpdateDataArray(visuElem, _metaObject.ObjectGuid);
                                    updateHasTakenPlace = true;
                                }
                            }
                        }

                        // After an update the editor reloads and the object's language model is
                        // removed, then put back when the object provides one, so it matches the
                        // changed arrays.
                        if (updateHasTakenPlace)
                        {
                            Reload();
                            APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
                            if (_metaObject.Object is ILanguageModelProvider)
                            {
                                ILanguageModelProvider languageModelObj = (ILanguageModelProvider)_metaObject.Object;
                                APEnvironment.LanguageModelMgr.PutLanguageModel(languageModelObj, false);
                            }
                        }
                    }

                    // Gives the variable a value before it is also used as the out argument of
                    // IsElementSpecificPosition below.
                    nConfigPageId = 0;

                    // The element is marked selected before a node is chosen. A type-node position
                    // on an element that is not installed clears this again.
                    visuElem.Selected = true;
                    if (visuElem is IVisualElem15)
                    {
                        ((IVisualElem15)visuElem).FirstSelected = true;
                    }
                    
                    // The position kinds are tested in this order and only the first matching one
                    // is handled, so a type-node position never reaches the configured-input or
                    // element-name branches.
                    if (pos.IsTypeNodePosition)
                    {
                        short nTypeNodeId = pos.TypeNodeId;
                        // A type node ID of -1 selects the element but no property node.
                        if (-1 != nTypeNodeId)
                        {
                            // NOTE: Abort, if the crc ID hasn't the compact element format. This could lead
                            //       to missinterpretations because the 11.-13. Bit may conflict with the
                            //       compact format. Theoretically it's possible that conflict will not
                            //       occur (cause we couldn't ensure that the ids before this implementation
                            //       steps lead to problems). But this shouldn't occur.
                            Debug.Assert(nTypeNodeId < 4096);
                            // Editors that are being generated just now don't know whether they are
                            // installed or not.
                            if (Utilities.IsElementInstalled(visuElem.TypeName))
                            {
                                IComplexInput prefComplexInputContainer = null;
                                // Besides the type node, the lookup may return the complex input
                                // that contains it. That container decides where the property node
                                // comes from below.
                                ITypeNode typeNode = FindTypeNodeById(visuElem, nTypeNodeId, out prefComplexInputContainer);
        
                                if (typeNode != null)
                                {
                                    IVisualSourcePosition9 posEx = (IVisualSourcePosition9)pos;
                                    // For sub-value positions, the bits shared by the two fixed
                                    // constants are ORed into the type node's CRC ID, and the node
                                    // is looked up under that combined ID instead of the plain CRC
                                    // ID.
                                    if (posEx.IsSubValueConversion || posEx.IsSubValue)
                                    {
                                        long value = 263882790666240L;
                                        long typeNodeIdWithEventActionBits = typeNode.CRCIdNumber;
                                        typeNodeIdWithEventActionBits |= 17592186044416L & value;
                                        if (typeNode != null)
                                            pn = visuElem.GetPropertyNodeAsObject(typeNodeIdWithEventActionBits) as IPropertyViewNode;
                                    }
                                    else
                                    {
                                        // Without a container the node comes from the element.
                                        // With a container only an IComplexInput4 can supply it,
                                        // otherwise pn stays null and no property is focused.
                                        if (null == prefComplexInputContainer)
                                        {
                                            pn = visuElem.GetPropertyNodeAsObject(typeNode.CRCIdNumber) as IPropertyViewNode;
                                        }
                                        else
                                        {
                                            IComplexInput4 ci4 = prefComplexInputContainer as IComplexInput4;
                                            if (ci4 != null)
                                            { // complex input members can be connected to property view nodes without 
                                            // property view nodes being added to the elements "main property view node".
                                                pn = ci4.GetPropertyViewNode(typeNode.CRCIdNumber);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                visuElem.Selected = false;
                            }
                        }
                    }
                    else if (pos.ConfiguredInput)
                    {
                        int nEventNr = pos.ConfiguredInputEventNr;
                        int nActionNr = pos.ConfiguredInputActionNr;

                        // Takes the input configuration from visuListElem, which is filled only by
                        // the ID-based lookup above.
                        IInputConfiguration inputConfig = visuListElem.InputConfiguration;
                        // Only the event number is compared with the event array; a number outside
                        // it leaves pn null.
                        if (nEventNr >= 0 && nEventNr < inputConfig.InputEvents.Length)
                        {
                            IInputAction inputAction = inputConfig.InputEvents[nEventNr].Actions[nActionNr];
                            {
                                pn = visuListElem.GetPropertyNodeAsObject(inputAction) as IPropertyViewNode;

                                // The lowest six bits of the original packed position go into the
                                // upper 16 bits of the character position. For example, low bits 5
                                // and character offset 3 give 3 | (5 << 16) = 327683.
                                int l = (int)(nPosition & 63);
                                nCharPosition |= (l << 16);
                            }
                        }
                    }
                    else if (pos.ElementName)
                    {
                        Debug.Assert(visuElem.InstanceName != null);
                        // Element-name positions focus the property node keyed by the element's
                        // instance name.
                        pn = visuElem.GetPropertyNodeAsObject(visuElem.InstanceName) as IPropertyViewNode;
                    }
                    else if (pos.IsElementSpecificPosition(out nConfigPageId))
                    {
                        // A "Trace" member holding a packet container selects the type node with
                        // path "Trace". nLength is set to 0 so that no text range is applied in
                        // its edit control.
                        IVisualElemMember trace = visuElem.GetVisualElemMember("Trace");
                        if (null != trace && trace.Value is ITraceMgrPacketContainer)
                        {
                            foreach (ITypeNode tn in visuElem.DescriptionTree.TypeNodes)
                            {
                                if ("Trace".Equals(tn.CompletePath))
                                {
                                    pn = visuElem.GetPropertyNodeAsObject(tn.CRCIdNumber) as IPropertyViewNode;
                                    nLength = 0;
                                    break;
                                }
                            }
                        }

                        // The XY chart member is looked up under the name given by the
                        // environment's XY chart initialization object. If it matches, it replaces
                        // any node found for the trace member.
                        string xyName = APEnvironment.CreateXYChartElementInitialization().ElemName;
                        trace = visuElem.GetVisualElemMember(xyName);
                        if (null != trace && trace.Value is IXYChartPropertiesPacketContainer)
                        {
                            // With no XY chart configurator, or a page that is not its config
                            // page, the loop below finds no node.
                            bool isInConfigPage = (null != APEnvironment.XYChartConfigurator) && APEnvironment.XYChartConfigurator.IsInConfigPage(nConfigPageId);

                            foreach (ITypeNode tn in visuElem.DescriptionTree.TypeNodes)
                            {
                                if (isInConfigPage)
                                {
                                    if (xyName.Equals(tn.CompletePath))
                                    {
                                        pn = visuElem.GetPropertyNodeAsObject(tn.CRCIdNumber) as IPropertyViewNode;
                                        bSetOpenPropertyViewFlag = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // When no property node was found, the property view is neither shown nor
                    // changed.
                    if (null != pn)
                    {
                        // AssurePropertyViewShown makes the view visible. Views that are not
                        // IPropertyViewEx3 get no selection and leave the result true.
                        IPropertyViewEx3 pv3 = AssurePropertyViewShown() as IPropertyViewEx3;
                        if (null != pv3)
                        {
                            pv3.CheckEditorViewInFront();
                            // First update the selected editor model which is safe especially
                            // when the property node doesn't belong to such model (this could happen
                            // when using the method even when the property node isn't shown in the
                            // property view due to non-visible category).

                            pv3.UpdateModel(); 

                            // Second set the selected node resp. the focus with the edit control to the displayed node
                            pv3.ChangeSelection(new IPropertyViewNode[] { pn });

                            try
                            {
                                // CombinePosition packs start and length into one value. The
                                // offset is set and then read back, and a different value makes
                                // the method return false, unless the XY chart flag is set.
                                if (nLength > 0)
                                {
                                    pv3.SetEditPositionOffset(pn, 1, PELTELOR.ElreVia.Controls.Controls.ControlPositionHelper.CombinePosition(nCharPosition, nLength), false);
                                    if (!bSetOpenPropertyViewFlag && (pv3.GetEditPositionOffset(pn, 1) != PELTELOR.ElreVia.Controls.Controls.ControlPositionHelper.CombinePosition(nCharPosition, nLength)))
                                        bSelected = false;
                                }
                            }
                            catch (System.ArgumentOutOfRangeException)
                            {
                                // ok don't select anything in the edit control
                            }
                        }
                    }
                }

                // Repaints after every element-number branch, whether or not anything was
                // selected.
                Invalidate();
            }
            else if (pos.VisuBackground)
            {
                // Background positions open the modal background editor, which picks its start
                // page from the position.
                OpenBackgroundEditor(pos);
            }
            return bSelected;
        }

        /// <summary>
        /// Opens the background editor (to select/change the backgroung color or graphics of a visu editor).
        /// </summary>
        /// <param name="pos"> defines some property of a control to be selected, to lead to the appropriate edit dialog</param>
        public void OpenBackgroundEditor(IVisualSourcePosition8 pos)
        {
            // Reads the current background settings to initialize the dialog. Nothing is written
            // back unless the dialog ends with OK.
            IVisualObject visualObject = CurrentVisualObject;
            IBackgroundSettings backgroundSettings = ((IVisualElemList3)visualObject.VisualElemList).Background;

            BackgroundEditor backgroundEditor = new BackgroundEditor();
            backgroundEditor.Initialize( this,
                visualObject.MetaObject.ProjectHandle, visualObject.MetaObject.ObjectGuid, backgroundSettings);

            // A null position is allowed and opens the dialog without preselecting the color
            // picker or the image editor.
            if (pos != null)
            {
                if (pos.IsVisuBackgroundColor)
                {
                    backgroundEditor.SelectColorPicker();
                }
                else if (pos.IsVisuBackgroundImage)
                {
                    backgroundEditor.SelectImageEditorControl();
                }
            }

            if (backgroundEditor.ShowDialog(this) == DialogResult.OK)
            {
                // If GetObjectToModify returns null, the dialog's values are dropped.
                if (GetObjectToModify() == null)
                {
                    return;
                }

                // Fetches the settings again from CurrentVisualObject after GetObjectToModify,
                // instead of reusing the instance read before the dialog. Gradient and named color
                // are copied only when the settings implement IBackgroundSettings2.
                backgroundSettings = ((IVisualElemList3)CurrentVisualObject.VisualElemList).Background;
                backgroundSettings.BackgroundBitmapId = backgroundEditor.BackgroundBitmapId;
                backgroundSettings.BackgroundColor = backgroundEditor.BackgroundColor;
                if (backgroundSettings is IBackgroundSettings2)
                {
                    ((IBackgroundSettings2)backgroundSettings).NamedBackgroundColor = backgroundEditor.BackgroundNamedColor;
                }
                backgroundSettings.UseBackgroundBitmap = backgroundEditor.UseBackgroundBitmap;
                backgroundSettings.UseBackgroundColor = backgroundEditor.UseBackgroundColor;
                if (backgroundSettings is IBackgroundSettings2)
                {
                    ((IBackgroundSettings2)backgroundSettings).UseBackgroundGradient = backgroundEditor.UseBackgroundGradient;
                    ((IBackgroundSettings2)backgroundSettings).BackgroundGradient = backgroundEditor.BackgroundGradient;
                }

                Invalidate();
            }
        }

        public void UnmarkAll(object tag)
        {
        }

        public IEditor Editor { get { return this; } }

        public void Mark(long nPosition, int nLength, object tag)
        {}

        /// <summary>
        /// Reports every pair of positions as equal.
        /// </summary>
        public int ComparePositions(long nPosition1, long nPosition2)
        {
            return 0;
        }

        /// <summary>
        /// While an online application is set (non-empty GUID), every standard command is disabled.
        /// Command GUIDs not listed here are also reported as not executable.
        /// </summary>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            if (this.OnlineState.OnlineApplication != Guid.Empty)
                return false;

            if (commandGuid == Guids.EditUndo)
                return _undoMgr.CanUndo;
            if (commandGuid == Guids.EditRedo)
                return _undoMgr.CanRedo;
            if (commandGuid == Guids.EditCut)
                return this.CanCut;
            if (commandGuid == Guids.EditCopy)
                return this.CanCopy;
            if (commandGuid == Guids.EditPaste)
                return this.CanPaste;
            if (commandGuid == Guids.EditDelete)
                return this.CanDelete;
            if (commandGuid == Guids.EditSelectAll)
                return this.CanSelectAll;

            return false;
        }

        /// <summary>
        /// Undo and redo do nothing when GetObjectToModify returns null, and they refresh the
        /// property view afterwards. The final Invalidate runs for every GUID, including ones that
        /// match no branch.
        /// </summary>
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            if (commandGuid == Guids.EditUndo)
            {
                if (GetObjectToModify() == null)
                {
                    return;
                }
                _undoMgr.Undo();
                UpdatePropertyView();
                Invalidate();
            }
            else if (commandGuid == Guids.EditRedo)
            {
                if (GetObjectToModify() == null)
                {
                    return;
                }
                _undoMgr.Redo();
                UpdatePropertyView();
                Invalidate();
            }
            else if (commandGuid == Guids.EditCut)
            {
                Cut();
            }
            else if (commandGuid == Guids.EditCopy)
            {
                Copy();
            }
            else if (commandGuid == Guids.EditPaste)
            {
                Paste();
            }
            else if (commandGuid == Guids.EditDelete)
            {
                Delete();
            }
            else if (commandGuid == Guids.EditSelectAll)
            {
                SelectAll();
            }
            Invalidate();
        }

        private bool CanCut
        {
            // Both parts come down to HasSelectedElements, so cut is available exactly when
            // something is selected.
            get { return CanCopy && CanDelete; }
        }

        /// <summary>
        /// Copies to the clipboard before deleting, so the elements are already on the clipboard
        /// when they are removed. An exception from either step is shown as an error, and the wait
        /// cursor is reset in finally.
        /// </summary>
        private void Cut()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                CopyToClipboard();
                // Resetting the offset makes the first paste after a cut land one PASTE_OFFSET
                // away from the original position.
                _nPasteOffset = 0;
                Delete();
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(ex.Message, "VisualEditor_Cut_Error");
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private bool CanCopy
        {
            get { return HasSelectedElements(); }
        }

        private void Copy()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                CopyToClipboard();
                // After a copy the offset restarts at zero, so the first paste is shifted by
                // exactly PASTE_OFFSET.
                _nPasteOffset = 0;
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(ex.Message, "VisualEditor_Copy_Error");
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private bool CanPaste
        {
            // Checks only that the clipboard holds a byte array, the format CopyToClipboard
            // writes, and not what the bytes contain. Clipboard access errors make paste
            // unavailable instead of throwing.
            get 
            { 
                try
                {
                    IDataObject idataObject = System.Windows.Forms.Clipboard.GetDataObject();
                    return idataObject != null && idataObject.GetDataPresent(typeof(byte[]));
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Pastes only when the clipboard holds a byte array and GetObjectToModify returns an
        /// object. Every error is caught here and the paste silently ends.
        /// </summary>
        private void Paste()
        {
            try
            {
                IDataObject idataObject = System.Windows.Forms.Clipboard.GetDataObject();
                IMetaObject objToModify = GetObjectToModify();
                if (idataObject != null && idataObject.GetDataPresent(typeof(byte[])) && objToModify != null)
                {
                    try
                    {
                        // Groups every change of the paste into one compound undo action named
                        // "Paste", so a single undo reverts all pasted elements. The finally block
                        // always closes it.
                        _undoMgr.BeginCompoundAction("Paste");

                        SetUseNonCompactElementId();
                        ChunkedMemoryStream memStream = 
                            new ChunkedMemoryStream((byte[])(idataObject.GetData(typeof(byte[]))));
                        // Clears the selection so that only the pasted elements, which
                        // PasteFromStream marks as selected, stay selected.
                        CurrentVisualElemList.SelectAll(false);
                        // The offset grows with each paste. After a copy, the first paste is
                        // shifted by PASTE_OFFSET, the second by twice that, and so on.
                        _nPasteOffset += PASTE_OFFSET;

                        PasteFromStream(memStream);
                        memStream.Close();
                        CurrentVisualElemList.Update(VisualUpdateFlags.InvalidateArea);
                        UpdatePropertyView();
                        Invalidate();
                    }
                    finally
                    {
                        _undoMgr.EndCompoundAction();
                    }
                }
            }
            catch
            {
            }
        }

        private bool CanDelete
        {
            get { return HasSelectedElements(); }
        }

        private void Delete()
        {
            DeleteSelectedElements();
        }

        private bool CanSelectAll
        {
            // Needs more than one element, so Select All is disabled when the list holds exactly
            // one element.
            get { return CurrentVisualElemList.Count > 1; }
        }

        /// <summary>
        /// Handles the command without repainting itself, because ExecuteStandardCommand
        /// invalidates after every command.
        /// </summary>
        private void SelectAll()
        {
            CurrentVisualElemList.SelectAll(true);
            CheckSelectionForInstalledElements();
        }

        /// <summary>
        /// Sets the selection of all visual elements of current visual object
        /// </summary>
        public void SelectAll(bool bAll)
        {
            // Deselecting skips the installed-elements check. Invalidate followed by Update
            // repaints at once instead of waiting for the next paint message.
            CurrentVisualElemList.SelectAll(bAll);
            if (bAll)
            {
                CheckSelectionForInstalledElements();
            }
            Invalidate();
            Update();
        }

        /// <summary>
        /// Selects the element in the current visual element list and updates the selection.
        /// </summary>
        /// <param name="elem">The element to be selected.</param>
        public void SelectVisualElem(IVisualElem elem)
        {
            // The given element must not be null, and it becomes the only selected element.
            CurrentVisualElemList.SelectAll(false);
            elem.Selected = true;
            Invalidate();
            Update();
        }

        /// <summary>
        /// Gets a trace manager packet container object of the visual element if it is a trace element.
        /// </summary>
        /// <param name="elem">The visual element to examine.</param>
        /// <returns>A trace manager packet container if the tested elemtn is a trace element;
        ///		else <c>null</c></returns>
        private ITraceMgrPacketContainer GetTraceMgrPacketContainerIfElemIsTraceElement(IVisualElem elem)
        {
            ITraceMgrPacketContainer packetContainerAsPacketContainer = null;
            // An element counts as a trace element by its element name "Trace" or its type name
            // "VisuFbElemRuntimeTrace". It then also needs a "Trace" member whose value is a
            // packet container, otherwise null is returned.
            if ("Trace".Equals(elem.ElementName) ||
                "VisuFbElemRuntimeTrace".Equals(elem.TypeName))
            {
                IVisualElemMember trace = elem.GetVisualElemMember("Trace");
                if (null != trace && trace.Value != null && trace.Value is ITraceMgrPacketContainer)
                {
                    packetContainerAsPacketContainer = (ITraceMgrPacketContainer)trace.Value;
                }
            }
            return packetContainerAsPacketContainer;
        }

        /// <summary>
        /// Collect all trace packets names within this VisualEditor.
        /// </summary>
        /// <returns>A dictionary with the Key - packet name.</returns>
        private Dictionary<string, object> CollectAllTracePacketNames()
        {
            // Used as a set of names: every value is null and only the keys matter. It stays empty
            // when there is no object to modify or the object is not an IVisualObject6.
            Dictionary<string, object> collectedPacketNames = new Dictionary<string, object>();
            IMetaObject metaObject = GetObjectToModify();
            if (null != metaObject && metaObject.Object is IVisualObject)
            {
                IVisualObject6 visualObject = metaObject.Object as IVisualObject6;
                if (null != visualObject)
                {
                    IEnumerable<IVisualElem> tracesElemnts = visualObject.GetVisualElems(EVisualElemType.All);
                    foreach (IVisualElem elem in tracesElemnts)
                    {
                        ITraceMgrPacketContainer container = GetTraceMgrPacketContainerIfElemIsTraceElement(elem);
                        if (null != container && container.Packet != null && container.Packet.PacketName != null)
                        {
                            string packetName = container.Packet.PacketName;
                            // Several trace elements may share one packet name. Each name is
                            // stored once, because Add would throw on a duplicate key.
                            if (!collectedPacketNames.ContainsKey(packetName))
                            {
                                collectedPacketNames.Add(packetName, null);
                            }
                        }
                    }
                }
            }
            return collectedPacketNames;
        }

        /// <summary>
        /// Reads archived objects one by one until Load returns null. Each object is either a bare
        /// element or clipboard data carrying an element and its hotkeys. An exception ends the
        /// loop silently, but elements added before it stay in the editor.
        /// </summary>
        private void PasteFromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            IArchiveReader reader = APEnvironment.CreateBinaryArchiveReader();

            bool bNotSupportedElemsFound = false;

            // Initialized with the project handle and object GUID when _metaObject is present, so
            // its support checks can use the stored visu description.
            ITargetVisuLight iTargetVisuLight = APEnvironment.CreateTargetVisuLight();
            if (null != _metaObject) 
            {
                // ITargetVisuLight.IsSupportedElement() may use values stored with the visu description. 
                // As the object is not stored yet we initialize with object as 'dirty'
                iTargetVisuLight.Initialize(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            }
            else
            {
                iTargetVisuLight = null;
            }
            Debug.Assert(null != reader);
            reader.Initialize(stream);
            try
            {
                //Dictionary created at the first access to some trace packet, so that performance is rised during 
                //the pasting of more then one trace element.
                //At first only the container is collected, so no expensive memory or translations are executed during pasting other types of elements
                Dictionary<string, object> allTracePacketNames = null;

                object loadedObject = reader.Load();
                while (loadedObject != null)
                {
                    bool bIsNotSupportedElem = false;
                    bool bIsNotSupportedElemMember = false;

                    IVisualElem visualElement = null;
                    IHotkeyInput[] eventHotkeys = null;

                    if (loadedObject is IVisualElem)
                    {
                        visualElement = (IVisualElem)loadedObject;
                    }
                    else if (loadedObject is VisuEditorClipboardData)
                    {
                        VisuEditorClipboardData clipboardData = (VisuEditorClipboardData)loadedObject;
                        visualElement = clipboardData.VisualElement;
                        eventHotkeys = clipboardData.Hotkeys;
                    }

                    // Targetvisulight ?
                    if (iTargetVisuLight.IsTargetVisuLight())
                    {
                        string elemNamePropertyValue = string.Empty;
                        {
                            IVisualElemMember eleMemberStaticType = visualElement.GetVisualElemMember("m_StaticType");
                            if (null != eleMemberStaticType && eleMemberStaticType.Value != null)
                            {
                                string staticTypeMemberValueAsString = eleMemberStaticType.Value.ToString();
                                if (staticTypeMemberValueAsString == "VISU_ST_RECTANGLE")
                                {
                                    elemNamePropertyValue = "Rectangle";
                                }
                                else if (staticTypeMemberValueAsString == "VISU_ST_ROUNDRECT")
                                {
                                    elemNamePropertyValue = "Rounded Rectangle";
                                }
                                else if (staticTypeMemberValueAsString == "VISU_ST_CIRCLE")
                                {
                                    elemNamePropertyValue = "Ellipse";
                                }
                                else if (staticTypeMemberValueAsString == "VISU_ST_LINE")
                                {
                                    elemNamePropertyValue = "Line";
                                }
                                else if (staticTypeMemberValueAsString == "VISU_PT_POLYGON")
                                {
                                    elemNamePropertyValue = "Polygon";
                                }
                                else if (staticTypeMemberValueAsString == "VISU_PT_POLYLINE")
                                {
                                    elemNamePropertyValue = "Polyline";
                                }
                                else if (staticTypeMemberValueAsString == "VISU_PT_POLYBEZIERS")
                                {
                                    elemNamePropertyValue = "Curve";
                                }
                            }
                            else
                            {
                                elemNamePropertyValue = visualElement.ElementName;
                            }
                        }
                        // Unsupported elements are skipped completely. For supported ones each
                        // member is checked, and unsupported members are only flagged here and
                        // removed further down.
                        if (!iTargetVisuLight.IsSupportedElement(elemNamePropertyValue))
                        {
                            bNotSupportedElemsFound = true;
                            bIsNotSupportedElem = true;
                        }
                        else
                        {
                            if (visualElement is IVisualElem5)
                            {
                                IVisualElemMemberList list = ((IVisualElem5)visualElement).MemberList;
                                for (int i = 0; i < list.Count; i++)
                                {
                                    IVisualElemMember member = list[i];
                                    if (!iTargetVisuLight.IsSupportedElementMember(visualElement, member.Id, false))
                                    {
                                        bNotSupportedElemsFound = true;
                                        bIsNotSupportedElemMember = true;
                                    }
                                }
                            }
                        }
                    }

                    // Each pasted element gets the GUID of the object being read as its owner.
                    if (null != visualElement && !bIsNotSupportedElem)
                    {
                        visualElement.OwningObjectGuid = this.GetObjectToRead().ObjectGuid;
                        // The copied originals may still exist, so every pasted element and its
                        // subelements get a new GUID, instance name and ID.
                        RecursiveUpdateGuidsAndNames(visualElement);
                        if (bIsNotSupportedElemMember)
                        {
                            IVisualElemMemberList list = ((IVisualElem5)visualElement).MemberList;
                            // Removes members from the end toward the start, so removing a member
                            // does not shift the indexes still to be visited.
                            for (int i = list.Count - 1; i >= 0; i--)
                            {
                                IVisualElemMember member = list[i];
                                if (!iTargetVisuLight.IsSupportedElementMember(visualElement, member.Id, false))
                                {
                                    list.Remove(member);
                                }
                            }
                        }
                        // Shifts x and y by the same cumulative paste offset. For example, with
                        // PASTE_OFFSET 10 the second paste after a copy moves elements by 20 in
                        // both directions.
                        visualElement.Offset(_nPasteOffset, _nPasteOffset);

                        // newly added elements become selected
                        // check if current selection is empty
                        visualElement.Selected = true;
                        // The element is not added to the list until further down, so the
                        // selection count is zero only for the first element of a paste. Only that
                        // element becomes FirstSelected.
                        if (visualElement is IVisualElem15 && CurrentVisualElemList.SelectionCount == 0)
                        {
                            ((IVisualElem15)visualElement).FirstSelected = true;
                        }

                        // update the guids in the LM data points of the elements itself,
                        // up to now this guids refer to the Guid of the VisuManager and not towards
                        // the VisuElem-ID within the VisuManager.
                        if (visualElement is IVisualElem4)
                        {
                            ((IVisualElem4)visualElement).UpdateElementSpecificLanguageModelGuids();
                        }

                        // Each different trace packet name must be exist, so avoid a problem caused by pasting two elements with the same packet.
                        {
                            // Trace packets are renamed to "<object name>_Trace<n>", with n
                            // starting at the number of known names plus one and counting up while
                            // the name is taken. For example, with 2 known names and object
                            // "Main", "Main_Trace3" is tried first, then "Main_Trace4". The chosen
                            // name is added so the next pasted trace gets a different one.
                            ITraceMgrPacketContainer packetContainerTrace = GetTraceMgrPacketContainerIfElemIsTraceElement(visualElement);
                            if (null != packetContainerTrace)
                            {
                                if (null == allTracePacketNames)
                                {
                                    allTracePacketNames = CollectAllTracePacketNames();
                                }
                                if (null != packetContainerTrace.Packet)
                                {
                                    int index = allTracePacketNames.Count + 1;
                                    string packetName = string.Format("{0}_Trace{1}", _metaObject.Name, index);
                                    while (allTracePacketNames.ContainsKey(packetName))
                                    {
                                        ++index;
                                        packetName = string.Format("{0}_Trace{1}", _metaObject.Name, index);
                                    }
                                    packetContainerTrace.Packet.PacketName = packetName;
                                    allTracePacketNames.Add(packetName, null);
                                }
                            }
                        }
                        
                        // The element is added only after renaming, filtering, offsetting and
                        // selecting are all done.
                        AddVisualElement(null, visualElement, false);

                        // Hotkeys are attached through an undoable action keyed by the element ID,
                        // which RecursiveUpdateGuidsAndNames has just assigned. Elements that are
                        // not IVisualElem6 lose their hotkeys.
                        if (null != eventHotkeys)
                        {
                            IVisualElem6 visuElem6 = visualElement as IVisualElem6;
                            if (null != visuElem6)
                            {
                                IUndoableAction[] actions = new IUndoableAction[1];
                                actions[0] = new AddHotkeysAction(this, eventHotkeys, visuElem6.Id);
                                PerformUndoActions(actions, true);
                            }
                        }
                    }

                    loadedObject = reader.Load();
                }

                // Runs once after all elements are read, not for each element.
                CheckSelectionForInstalledElements();
            }
            catch (Exception)
            {
            }

            // A single information message covers every unsupported element or member found in
            // this paste.
            if (bNotSupportedElemsFound)
            {
                string msg = Strings.NotSupportedForTargetVisuLight_Error;
                APEnvironment.MessageService.Information(msg, "VisualEditor_Paste");
            }
        }

        /// <summary>
        /// Recursively traverses a visualisation element and its subelements in order to update
        /// generated unique names and IDs.
        /// </summary>
        /// <param name="elem">The element containing the children to examine.</param>
        private void RecursiveUpdateGuidsAndNames(IVisualElem elem)
        {
            // Runs depth-first over nested subelements. Each element reads a fresh
            // UniqueIdentifier for its instance name and gets a new GUID. The ID is set to -1, or
            // to UniqueId when the current object implements IVisualObject3.
            Debug.Assert(elem != null);

            DevelopmentVersionAssertion(this.CurrentVisualMetaObject.IsToModify);

            elem.Identification = System.Guid.NewGuid();
            elem.InstanceName = this.CurrentVisualObject.UniqueIdentifier;
            if (elem is IVisualElem6)
            {
                ((IVisualElem6)elem).Id = -1; // user defined elem (no multimatch)
                if (this.CurrentVisualObject is IVisualObject3)
                {
                    ((IVisualElem6)elem).Id = this.UniqueId; // maybe multimatch
                }
            }

            IVisualElem5 elemAsElem5 = null;
            IVisualElem[] subElements = null;
            if (Utilities.IsNestedElement(elem, out elemAsElem5, out subElements))
            {
                foreach (IVisualElem subElement in subElements)
                {
                    RecursiveUpdateGuidsAndNames(subElement);
                }
            }
        }

        /// <summary>
        /// Asserts a condition on development versions only, i.e. on such 
        /// versions with '(PRERELEASE VERSION - NOT FOR RESALE!)' attached 
        /// to the frame's window title.
        /// </summary>
        /// <param name="bCondition">The condition the test.</param>
        private void DevelopmentVersionAssertion(bool bCondition)
        {
            // The assertion is checked only when the main frame's title ends with the fixed
            // suffix. Otherwise the condition is ignored.
            if (APEnvironment.FrameForm.Text.EndsWith("(PRERELEASE VERSION - NOT FOR RESALE!)"))
            {
                System.Diagnostics.Debug.Assert(bCondition);
            }
        }

        /// <summary>
        /// Writes each selected element into a Unicode binary archive as clipboard data carrying
        /// the element and its own hotkeys. A failed save is reported and the loop goes on with the
        /// next element, and the clipboard is set even when some saves failed.
        /// </summary>
        public void CopyToClipboard()
        {
            ChunkedMemoryStream memStream = new ChunkedMemoryStream();
            IArchiveWriter writer = APEnvironment.CreateBinaryArchiveWriter();
            Debug.Assert(null != writer);
            writer.Initialize(memStream, System.Text.Encoding.Unicode);

            foreach (IVisualElem elem in CurrentVisualElemList.SelectedElements)
            {
                IHotkeyInput[] eventHotkeys = null;
                IVisualElem6 visuElem6 = elem as IVisualElem6;

                IVisualElem13 visuElemRect = elem as IVisualElem13;
                Rectangle rect = new Rectangle();
                Rectangle regularRect = new Rectangle();

                if (null != visuElemRect)
                { // not every IVisualElem implements IVisualElem13 -> complicated API-getters/setters must be used
                    // Reads the bounds with rotation first and the plain rectangle second. Their
                    // difference is the shift applied to rotated or sheared elements before
                    // saving.
                    visuElemRect.GetRect(ref rect, true, true, true); // consider the elements rotation
                    visuElemRect.GetRect(ref regularRect, true, true); // non rotated rectangle of the element (if it would be a rect shape (in contrast to rotated polygon))
                    // define offset according to rotation and shear of the element
                    visuElemRect.Offset(rect.X - regularRect.X, rect.Y - regularRect.Y);
                }

                if (null != CurrentHotkeysConfiguration && null != visuElem6)
                {
                    List<IHotkeyInput> specificHotkeys = CurrentHotkeysConfiguration.GetHotkeysForElement(visuElem6.Id);

                    // An empty hotkey list is saved as null, so paste adds no hotkey action for
                    // that element.
                    if (specificHotkeys.Count > 0)
                    {
                        eventHotkeys = specificHotkeys.ToArray();
                    }
                }

                VisuEditorClipboardData data = new VisuEditorClipboardData(elem, eventHotkeys);

                try
                {
                    writer.Save(data as IArchivable);
                }
                catch (System.Exception)
                {
                    APEnvironment.MessageService.Error(Strings.VisualEditor_InternalErrorWhileCopying, "VisualEditor_InternalErrorWhileCopying");
                }
                // Undoes the temporary shift even when saving failed, so the element in the editor
                // keeps its position.
                if (null != visuElemRect)
                { // back to the original state
                    visuElemRect.Offset(-(rect.X - regularRect.X), -(rect.Y - regularRect.Y));
                }
            }

            memStream.Close();
            // Stores the archive as a byte array, the same format CanPaste and Paste look for.
            System.Windows.Forms.Clipboard.SetDataObject(memStream.ToArray());
        }

        #region IVisualEditor2 Members

        /// <summary>
        /// Replaces the trace packet of the given member, and only when exactly one element is
        /// selected, that member holds a packet container, and GetObjectToModify returns an object.
        /// </summary>
        internal void SetPacket(ITraceMgrPacket packet, string stVisualElemMember)
        {
            IMetaObject obj = GetObjectToModify();
            if (null != obj)
            {
                IVisualElem[] visuElems = this.CurrentVisualElemList.SelectedElements;
                if (visuElems != null && 1 == visuElems.Length)
                {
                    IVisualElemMember visuElemMember = visuElems[0].GetVisualElemMember(stVisualElemMember);
                    ITraceMgrPacketContainer packetContainer = null;
                    if (visuElemMember != null && visuElemMember.Value != null)
                    {
                        packetContainer = visuElemMember.Value as ITraceMgrPacketContainer;
                    }
                    if (packetContainer != null)
                    {
                        IUndoableAction[] actions = new IUndoableAction[1];
                        // The action keeps the old and the new packet and finds the element by its
                        // ID.
                        ModifyTraceMgrPacketContainerAction action = new ModifyTraceMgrPacketContainerAction(this, FindElementId(visuElems[0]),
                            stVisualElemMember, packetContainer.Packet, packet);
                        // Redo applies the change here before the action is handed over with
                        // false, whereas PasteFromStream hands over its hotkey action with true.
                        action.Redo();
                        actions[0] = action;
                        PerformUndoActions(actions, false);
                        UpdatePropertyView();
                        Invalidate();
                    }
                }
            }
        }
        #endregion
    }
}
