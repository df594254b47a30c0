/*
 * Stores a visualization as a list of visual elements, an interface text document that starts as
 * an empty VAR_IN_OUT block, and a hotkey configuration, and turns them into language model
 * output. Editor positions arrive as packed numbers; GetPositionText, GetContentString and Replace
 * split off a character offset and route the base position to the hotkeys, to a line of the
 * interface text, or to an element found by id or index. Language model output comes either as XML
 * text (GetLanguageModel → DoGetLanguageModel → GenerateLanguageModel) or structured through a
 * builder (GetStructuredLanguageModel → GetFullLanguageModel or GetDelayedLanguageModel). Both
 * paths share _genLmmData for the guids of generated entries. Most of them need MetaObject set
 * first. After deserialization, AfterDeserialize rebinds the id generator, fills in missing input
 * method entries and numbers elements whose id is still -1.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Xml;

using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.LibManEditor;
 
using PELTELOR.ElreVia.PlcLogicObject;
using PELTELOR.ElreVia.STObject;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Refactoring;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The TypeGuid attribute is read back at run time by the static TypeGuid property through
	/// reflection, so it must stay on this class.
	/// </summary>
	[TypeGuid("{F18BEC89-9FEF-401d-9953-2F11739A6808}")]
    [StorageVersion("3.3.0.0")]
    public class VisualObject : GenericObject2,
        IVisualObject7,
        ILanguageModelProvider3, ILanguageModelProvider2, IStructuredLanguageModelProvider, IGenerateableObject, IStructuredLanguageModelProviderDelayedSupport,
		ILibManVisibility, IFindReplace, IRefactoringCommandContext, IGraphicalPreviewProvider
	{
		/// <summary>
		/// Field initializers run before this body, so _idGen already exists when the text document
		/// is bound to it; the hotkey configuration is created last and is limited to the hotkey
		/// position range.
		/// </summary>
		public VisualObject()
		{
			_visualElemList = APEnvironment.CreateVisualElemList();
            _textDocument = APEnvironment.CreateTextDocument();
            // AfterDeserialize and AfterClone repeat this binding, so a deserialized or cloned
            // text document also draws its ids from this object's generator.
            _textDocument.SetUniqueIdGenerator(UniqueIdGenerator);
            // The default interface is an empty VAR_IN_OUT block, so a new visualization declares
            // no parameters until the user edits this text.
            _textDocument.Text = DEFAULT_INPUT_TEXT;
            CreateHotkeysConfiguration();
        }

		/// <summary>
		/// Setting a non-null meta object also copies its ObjectGuid into the FB description of the
		/// generated entries, so the generated FB carries the owning object's guid; a null value
		/// only clears the reference.
		/// </summary>
		public IMetaObject MetaObject { 
			get{return _metaObject;}
			set{
				_metaObject = value;
                if (_metaObject != null)
                {
                    _genLmmData.VisuFbDescription.FbGuid = _metaObject.ObjectGuid;
                }
			}
		}

		public Guid Namespace 
		{ 
			get { return NamespaceGuid; }
		}

        /// <summary>
        /// No embedded objects are exposed; callers get null, not an empty array.
        /// </summary>
        public IEmbeddedObject[] EmbeddedObjects 
		{
			get { return null; }
		}

		/// <summary>
		/// A name is accepted only if it passes the shared identifier check, so renames follow the
		/// same rules as identifiers.
		/// </summary>
		public bool CheckName(string stName)
		{
			return (Utilities.CheckIdentifier(stName));
		}

		public bool CanRename { get { return true; } }
		
		public void HandleRenamed()
		{
			//nothing to do
		}

        /// <summary>
        /// Hotkey positions are answered by the hotkey configuration with the full position.
        /// Element-specific positions may add a label for trace channel entries. Any other position
        /// is shown as its own ToString text.
        /// </summary>
        public string GetPositionText(long nPosition)
        {
            VisualSourcePosition position = new VisualSourcePosition(nPosition);

            if (position.HotkeyPosition)
            {
                return _hotKeys.GetPositionText(nPosition);
            }

            ushort usPosition;
            if (position.IsElementSpecificPosition(out usPosition))
            {
                return GetPositionTextElementSpecificPosition(position, usPosition);
            }

            return position.ToString();
        }

        /// <summary>
        /// The packed position holds a base position plus a short character offset. The base
        /// decides the kind of position, and for interface text the offset is the column. With
        /// Length 0, either the word at the offset or the whole line is returned, and nPosition and
        /// Length are rewritten to the returned range. A nonzero Length reads that many characters.
        /// Unknown kinds and any exception give null.
        /// </summary>
        public string GetContentString(ref long nPosition, ref int Length, bool bWord)
        {
            VisualSourcePosition position = new VisualSourcePosition(nPosition);
            
            long nPositionWithoutOffset;
            short shOffset;
            
            // Only the base part (nPositionWithoutOffset) classifies the position; shOffset is the
            // column used for interface text.
            PositionHelper.SplitPosition(nPosition, out nPositionWithoutOffset, out shOffset);

            position = new VisualSourcePosition(nPositionWithoutOffset);

            if (position.HotkeyPosition)
            {
                // The hotkey configuration receives the original packed position, offset included,
                // and may rewrite nPosition and Length itself.
                return _hotKeys.GetContentString(ref nPosition, ref Length, bWord);
            }

            ushort usPosition;
            int iLine;
            string result;

            if (position.VisuInputdefinition)
            {
                // Interface-text positions encode a line number of the text document; the offset
                // is a column within that line.
                iLine = position.VisuInputLine;
                try
                {
                    if (Length == 0)
                    {
                        if (bWord)
                        {
                            string lineText = _textDocument.GetLineText(iLine);
                            // An empty line or an offset at or past the line end has no word under
                            // the cursor, so the result is null and nPosition and Length stay
                            // unchanged.
                            if (string.IsNullOrEmpty(lineText) || shOffset >= lineText.Length)
                            {
                                result = null;
                            }
                            else
                            {
                                // The word start is searched from the offset and the end from the
                                // next character. If they come back as 5 and 9, Length becomes 4
                                // and nPosition is recombined with offset 5.
                                int iStart = TextUtilities.FindWordStart(lineText, shOffset, null);
                                int iEnd = TextUtilities.FindWordEnd(lineText, shOffset + 1, null);
                                nPosition = PositionHelper.CombinePosition(nPositionWithoutOffset, (short)iStart);
                                Length = iEnd - iStart;
                                result = lineText.Substring(iStart, Length);
                            }
                        }
                        else
                        {
                            // Without bWord the whole line is returned: the offset part is reset
                            // to 0 and Length is set to the line's full length.
                            nPosition = PositionHelper.CombinePosition(nPositionWithoutOffset, (short)0);
                            Length = _textDocument.GetLineLength(iLine);
                            result = _textDocument.GetLineText(iLine);
                        }
                    }
                    else
                    {
                        // Converts line plus column into an absolute document offset, because
                        // GetText works on document offsets, not line-relative ones.
                        int iStart = (int)_textDocument.GetLineStartOffset(iLine) + shOffset;
                        int iLength = Length;
                        // A negative Length marks a range that runs backwards from the offset.
                        // With line start 40, offset 5 and Length -3, the range becomes start 42,
                        // length 3.
                        if (iLength < 0)
                        {
                            iStart += iLength;
                            iLength = -iLength;
                        }
                        result = _textDocument.GetText(iStart, iLength);
                    }
                }
                catch
                {
                    // Any failure while reading the text, such as a line or range outside the
                    // document, is turned into a null result instead of an exception.
                    result = null;
                }
            }
            else if (position.IsElementSpecificPosition(out usPosition))
            {
                // Element-specific positions go to the trace channel lookup; its result is
                // returned directly.
                return GetContentStringElementSpecificPosition(position, usPosition);
            }
            else
            {
                result = null;
            }

            return result;
        }

	    /// <summary>
	    /// The generator's state is saved and restored as text through UniqueIdGeneratorString, and
	    /// the text document takes its ids from it.
	    /// </summary>
	    public IUniqueIdGenerator UniqueIdGenerator
	    {
	        get { return _idGen; }
	    }


        public bool AcceptsChildObject(Type childObjectType)
		{
			return Relationships.AcceptsChildObject(childObjectType);
		}

		public bool AcceptsParentObject(IObject parentObject)
		{
			return Relationships.AcceptsParentObject(parentObject);
		}

		public int CheckRelationships(IObject parentObject, IObject[] childObjects)
		{
			// The runtime type is passed so the relationship rules are checked for the actual
			// class of this object.
			return Relationships.CheckRelationships(parentObject, childObjects, GetType());
		}
		
		/// <summary>
		/// The element list is serialized under "VisualElemList" and cloned when the object is
		/// duplicated.
		/// </summary>
		[DefaultSerialization("VisualElemList")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        public IVisualElemList VisualElemList
		{
			get{return _visualElemList;}
			set{_visualElemList = value;}
		}

		
		/// <summary>
		/// Recomputed on every read; it goes through Properties, which throws when no meta object
		/// is set.
		/// </summary>
		public Size Size
		{
			get
			{
			    return CalculateSize();
			}
		}

        /// <summary>
        /// Does nothing; language model text is built on request by GetLanguageModel and
        /// GetStructuredLanguageModel.
        /// </summary>
        public void UpdateLanguageModel()
        {
            //Nothing to do anymore...
        }

        /// <summary>
        /// Returns the parent's guid only when the parent object's type is an application object.
        /// If there is no parent or it is some other type, the result is Guid.Empty. Requires a
        /// meta object, because _metaObject is dereferenced without a check.
        /// </summary>
        public Guid ApplicationGuid
        {
            get
            {
                Guid appGuid = Guid.Empty;

                if (_metaObject.ParentObjectGuid != Guid.Empty)
                {
                    IMetaObjectStub mostub = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, _metaObject.ParentObjectGuid);
                    if (typeof(IApplicationObject).IsAssignableFrom(mostub.ObjectType))
                    {
                        appGuid = mostub.ObjectGuid;
                    }
                }
                return appGuid;
            }
        }

        public ITextDocument Interface
        {
            get { return _textDocument; }
        }

        /// <summary>
        /// Each read increments the serialized counter, so reading from a counter of 0 yields
        /// "GenElemInst_1" and then "GenElemInst_2". The getter has a side effect, and every read
        /// consumes a name.
        /// </summary>
        public string UniqueIdentifier
        {
            get
            {
                _iLastUsedIdForIdentifier++;
                return "GenElemInst_"+_iLastUsedIdForIdentifier;                
            }
        }

        /// <summary>
        /// Starts at -1 and is passed to the registration code generation in
        /// CompatibilityInstantiation.
        /// </summary>
        public long ProfileCompatibilityId
        {
            get { return _lProfileCompatibilityId; }
            set { _lProfileCompatibilityId = value; }
        }

	    /// <summary>
	    /// Only 0 and 1 are accepted. Negative values throw ArgumentOutOfRangeException and values
	    /// above 1 throw NotSupportedException. Either accepted value first rebuilds the FB
	    /// description for that version and only then stores the number, so setting the same value
	    /// again still rebuilds it.
	    /// </summary>
	    public int MajorLanguageModelVersion
	    {
	        get
	        {
	            return _iLanguageModelMajorVersion;
	        }
	        set
	        {
	            if (value < 0)
	            {
	                throw new ArgumentOutOfRangeException("MajorLanguageModelVersion", "Only non negative Values allowed");
	            }
	            if (value > 1)
	            {
	                throw new NotSupportedException("A MajorLanguageModelVersion > 1 is not yet supported");
	            }
	            if (value == 0)
	            {
	                PrepareForLanguageModelVersion_0();
	            }
	            if (value == 1)
	            {
	                PrepareForLanguageModelVersion_1();
	            }
	            _iLanguageModelMajorVersion = value;
	        }
	    }

	    /// <summary>
	    /// Accepts any non-negative value and stores it without further effect; negatives throw.
	    /// </summary>
	    public int MinorLangageModelVersion
	    {
            get
            {
                return _iLanguageModelMinorVersion;
            }
            set
            {
                if (value < 0)
	            {
                    throw new ArgumentOutOfRangeException("MinorLangageModelVersion", "Only non negative Values allowed");
	            }
	            _iLanguageModelMinorVersion = value;
            }
	    }

        /// <summary>
        /// Requires a meta object. The object's existing language model is removed from the manager
        /// before the FB description is recreated for the current major version, so no entries with
        /// stale guids remain registered.
        /// </summary>
        public void UpdateLanguageModelGuids()
        {
            if (_metaObject == null)
            {
                throw new InvalidOperationException("MetaObject necessary");
            }

            APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
            _genLmmData.RecreateVisuFbDescription((PELTELOR.ElreVia.VisualObject.MajorLanguageModelVersion)_iLanguageModelMajorVersion, Utilities.IsDialogVisualization(_metaObject));
        }

	    /// <summary>
	    /// Each read runs a full free-id scan and advances _nLastElementId (see GetNextFreeElemId),
	    /// so reads are not free of side effects.
	    /// </summary>
	    public int UniqueId
	    {
	        get { return GetNextFreeElemId(); }
	    }

        #region IProjectConverterListener Members

        /// <summary>
        /// Runs after project conversion. It moves bitmap references of the background and of
        /// elements into the global image pool, storing the pool item ids in their place. It
        /// replaces "##NEW#LINE##" placeholders in texts and tooltips with CRLF and marks each
        /// element for repaint. Failures become one warning message, and the element list update at
        /// the end runs in every case.
        /// </summary>
        public void NotifyConverted(IProjectConverter converter, int nProjectHandle)
        {

            try
            {
                // When the project has no global image pool the stub is null, so bitmap ids are
                // left as they are while texts are still converted.
                IMetaObjectStub moStubImagePool = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, GUID_GLOBALIMAGEPOOLOBJECT);
                IMetaObject moToModifyImagePool = null;
                try
                {
                    IGlobalImagePoolObject globalImgPoolObj = null;
                    if (moStubImagePool != null)
                    {
                        // The pool is taken for modification here and written back in the finally
                        // block below, so any pool edit made before a failure is still stored.
                        moToModifyImagePool = APEnvironment.ObjectMgr.GetObjectToModify(nProjectHandle, moStubImagePool.ObjectGuid);
                        if (moToModifyImagePool != null)
                        {
                            globalImgPoolObj = (IGlobalImagePoolObject)moToModifyImagePool.Object;
                        }
                    }

                    IVisualElemList3 visualElemList3 = VisualElemList as IVisualElemList3;

                    // Only lists implementing IVisualElemList3 have a background, and an empty or
                    // null bitmap id is skipped.
                    if (visualElemList3 != null && visualElemList3.Background.BackgroundBitmapId != null && visualElemList3.Background.BackgroundBitmapId.Length > 0)
                    {
                        if (globalImgPoolObj != null)
                        {
                            IImagePoolItem imagePoolItem = globalImgPoolObj.AddImagePoolItem(visualElemList3.Background.BackgroundBitmapId);
                            if (imagePoolItem != null)
                            {
                                // The background now refers to the pool item's ID instead of the
                                // old bitmap reference.
                                visualElemList3.Background.BackgroundBitmapId = imagePoolItem.ID;
                            }
                        }

                    }

                    foreach (IVisualElem elem in VisualElemList)
                    {
                        elem.Repaint = true;

                        // Elements may carry a plain bitmap member, a button bitmap member or
                        // both; each one present is added to the pool separately.
                        if (elem.GetVisualElemMember(BITMAP_ID) != null || elem.GetVisualElemMember(BUTTON_BITMAP_ID) != null)
                        {
                            if (globalImgPoolObj != null)
                            {
                                IVisualElemMember bitmapMember = elem.GetVisualElemMember(BITMAP_ID);
                                IVisualElemMember buttonBitmapMember = elem.GetVisualElemMember(BUTTON_BITMAP_ID);

                                if (bitmapMember != null)
                                {
                                    IImagePoolItem imagePoolItem = globalImgPoolObj.AddImagePoolItem(bitmapMember.Value as string);
                                    if (imagePoolItem != null)
                                    {
                                        bitmapMember.Value = imagePoolItem.ID;
                                    }
                                }
                                if (buttonBitmapMember != null)
                                {
                                    IImagePoolItem imagePoolItem = globalImgPoolObj.AddImagePoolItem(buttonBitmapMember.Value as string);
                                    if (imagePoolItem != null)
                                    {
                                        buttonBitmapMember.Value = imagePoolItem.ID;
                                    }
                                }
                            }
                        }
                        // Stored texts use a placeholder for line breaks. For example
                        // "A##NEW#LINE##B" becomes "A", CRLF, "B".
                        if (elem.GetVisualElemMember(TEXT) != null)
                        {
                            IVisualElemMember member = elem.GetVisualElemMember(TEXT);
                            string s = member.Value.ToString();
                            s = s.Replace("##NEW#LINE##", "\r\n");
                            member.Value = s;
                        }
                        if (elem.GetVisualElemMember(TOOLTIP) != null)
                        {
                            IVisualElemMember member = elem.GetVisualElemMember(TOOLTIP);
                            string s = member.Value.ToString();
                            s = s.Replace("##NEW#LINE##", "\r\n");
                            member.Value = s;
                        }
                    }
                }
                finally
                {
                    // Writes the modified pool back even when the loop threw, pairing with
                    // GetObjectToModify above.
                    if (moToModifyImagePool != null)
                    {
                        APEnvironment.ObjectMgr.SetObject(moToModifyImagePool, true, null);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is not rethrown; it is reported as a warning with Guid.Empty as
                // the object, and conversion continues with the update below.
                string sMsg = string.Format(Strings.ProblemOccured_Pattern, e.Message);
                Common.AddVisualMessage(new VisualMessage(Guid.Empty, nProjectHandle, sMsg, Severity.Warning));
            }

            // Runs after the try block in every case, so elements are updated with
            // NestedSymbolChanged even after a reported failure.
            VisualElemList.Update(VisualUpdateFlags.NestedSymbolChanged);
        }

        #endregion

        #region ILanguageModelProvider2 Members

		/// <summary>
		/// Textual language model without code tables; a null list tells the generator not to
		/// collect them.
		/// </summary>
		public string GetLanguageModel()
        {
            return DoGetLanguageModel(null);
        }

        public bool NeedsContextForLanguageModelProvision
        {
            get { return true; }
        }

        /// <summary>
        /// A fresh list is created for each call and handed down to STCodeGenerator.Generate, which
        /// fills the code tables.
        /// </summary>
        public string GetLanguageModel2(out List<List<string>> codeTables)
        {
            codeTables = new List<List<string>>();
            return DoGetLanguageModel(codeTables);
        }


		#endregion

        #region IStructuredLanguageProvider Members

        /// <summary>
        /// The single-argument form always asks for the complete model, so it never takes the
        /// delayed path.
        /// </summary>
        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder)
        {
            return GetStructuredLanguageModel(lmbuilder, true);
        }

        /// <summary>
        /// A null builder throws. A structured model is built only when the compiler version
        /// condition holds, the builder supports ILanguageModelBuilder3, the parser supports
        /// IParser3 and the major language model version is at least 1; otherwise null is returned.
        /// Customization or context can stop generation, and then the helper's model is returned
        /// without generated entries. Library visualizations get a delayed placeholder unless a
        /// complete model is requested or the loading heuristic demands full models.
        /// </summary>
        public ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder lmbuilder, bool completeLanguageModel)
        {
            if (lmbuilder == null)
            {
                throw new ArgumentNullException("lmbuilder");
            }

            // The using block disposes the optimizer when the method leaves, including the early
            // returns inside it.
            using (new CompilerVersion35360NamespaceSearchOptimizer())
            {
                ILanguageModelBuilder3 lmbuilder3 = lmbuilder as ILanguageModelBuilder3;
                // The parser is used only for its IParser3 capability as one condition of the
                // structured path below.
                IParser3 parser = APEnvironment.LanguageModelMgr.CreateParser(APEnvironment.LanguageModelMgr.CreateScanner("INT", false, false, false, false)) as IParser3;

                if (CompilerVersions.GE_V35_1 && (lmbuilder3 != null) && (parser != null) && (_iLanguageModelMajorVersion >= 1))
                {
                    // The meta object check sits inside the structured branch, so without a meta
                    // object the other branch still returns null instead of throwing.
                    if (_metaObject == null)
                    {
                        throw new InvalidOperationException("This object does not belong to a meta object.");
                    }
                    LanguageModelHelper helper = new LanguageModelHelper(lmbuilder3, ApplicationGuid, _metaObject.ObjectGuid, _metaObject.ProjectHandle);
                    if (PreventLanguageModelByCustomization()
                        || PreventLanguageModelByContext())
                    {
                        return helper.LanguageModel;
                    }

                    // All three conditions must hold: the delayed model is chosen only for library
                    // visualizations, only when the caller did not ask for completeness, and only
                    // while the heuristic does not force full models.
                    if (UseDelayedLanguageModel() && completeLanguageModel == false && VisuLibLoadingHeuristically.Singleton.FullLanguageModel == false)
                    {
                        ILanguageModel languageModel = GetDelayedLanguageModel(helper);
                        return languageModel;
                    }

                    return GetFullLanguageModel(helper);
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion

        /// <summary>
        /// The element number is read as an element id when the first list entry implements
        /// IVisualElem6, and otherwise as an index into the top-level list. For a trace element,
        /// the editor position calculator decodes usPosition into a channel kind and array index.
        /// Channel list and range positions then yield the channel's variable name and visibility
        /// value. Every other case gives null.
        /// </summary>
        private string GetContentStringElementSpecificPosition(VisualSourcePosition pos, ushort usPosition)
        {
            IVisualElem elem = null;
            if (pos.ElementNumber != -1 && pos.ElementNumber >= 0)
            {
                // The id-or-index choice is decided by the first element only, so a mixed list is
                // treated as a whole by the type of its first entry.
                if (VisualElemList.Count > 0 && VisualElemList[0] is IVisualElem6)
                {
                    elem = FindElementById((int)pos.ElementNumber);
                }
                else
                {
                    // Index access is bounds-checked against the top-level count; ids that match
                    // no element leave elem null.
                    if (pos.ElementNumber < VisualElemList.Count)
                    {
                        elem = VisualElemList[(int)pos.ElementNumber];
                    }
                }
            }

            if (elem != null)
            {
                IVisualElemMember traceMember = elem.GetVisualElemMember("Trace");
                if (traceMember != null && traceMember.Value is ITraceMgrPacketContainer)
                {
                    EEditorPosition editorPos = EEditorPosition.None;
                    int iArrayIndex = -1;
                    editorPos = APEnvironment.EditorPositionCalculator.DetermineEditorPosition((EEditorPosition)usPosition, ref iArrayIndex);
                    if (editorPos == EEditorPosition.ChannelList || editorPos == EEditorPosition.ChannelRange)
                    {
                        // An index of -1 means the position names the channel section but no
                        // single channel entry, so there is nothing to read.
                        if (iArrayIndex != -1)
                        {
                            ITraceMgrPacket packet = ((ITraceMgrPacketContainer)traceMember.Value).Packet;
                            if ((packet?.Appearance?.Diagram as IDiagramSettings5)?.VariableSettings != null)
                            {
                                ITrendVariableDisplayInfo retVariableDisplayInfo = (packet?.Appearance?.Diagram as IDiagramSettings5)?.VariableSettings?[iArrayIndex];
                                if (retVariableDisplayInfo != null)
                                {
                                    // A channel with variable name "rVal" and visibility value
                                    // "TRUE" yields "rVal, TRUE".
                                    return string.Concat(retVariableDisplayInfo.VariableName, ", ", retVariableDisplayInfo.VisibilityValue);
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the element the same way as GetContentStringElementSpecificPosition. For a
        /// trace channel entry it adds the localized variable-settings label to the position text;
        /// otherwise it returns the plain position text.
        /// </summary>
        private string GetPositionTextElementSpecificPosition(VisualSourcePosition pos, ushort usPosition)
        {
            IVisualElem elem = null;
            if (pos.ElementNumber != -1 && pos.ElementNumber >= 0)
            {
                if (VisualElemList.Count > 0 && VisualElemList[0] is IVisualElem6)
                {
                    elem = FindElementById((int)pos.ElementNumber);
                }
                else
                {
                    if (pos.ElementNumber < VisualElemList.Count)
                    {
                        elem = VisualElemList[(int)pos.ElementNumber];
                    }
                }
            }

            if (elem != null)
            {
                IVisualElemMember traceMember = elem.GetVisualElemMember("Trace");
                if (traceMember != null && traceMember.Value is ITraceMgrPacketContainer)
                {
                    EEditorPosition editorPos = EEditorPosition.None;
                    int iArrayIndex = -1;
                    editorPos = APEnvironment.EditorPositionCalculator.DetermineEditorPosition((EEditorPosition)usPosition, ref iArrayIndex);
                    if (editorPos == EEditorPosition.ChannelList || editorPos == EEditorPosition.ChannelRange)
                    {
                        if (iArrayIndex != -1)
                        {
                            return pos.ToString() + ", " + Strings.VariableSettings;
                        }
                    }
                }
            }

            return pos.ToString();
        }

        /// <summary>
        /// Delayed provision applies only to objects in a library project and only when the
        /// compiler version condition GE_V35_4 holds.
        /// </summary>
        internal bool UseDelayedLanguageModel()
        {
            return IsFromLibrary() && CompilerVersions.GE_V35_4;
        }

        /// <summary>
        /// When lazy loading is active, the visualization names this object refers to are queued
        /// for loading; otherwise nothing happens.
        /// </summary>
        private void TriggerVisuLazyLoadIfNecessary()
        {
            if (VisuLibLoadingHeuristically.Singleton.LazyLoadActive)
            {
                VisuLibLoadingHeuristically.Singleton.EnqueueReferences(DeriveReferencedVisusWithoutResolvingToObjects());
            }
        }

        /// <summary>
        /// Collects names without resolving them to objects. Sources are visualizations contained
        /// in frame elements, input actions that reference visualizations on elements implementing
        /// IVisualElem8, and hotkeys whose standard action wraps such an action. Elements are
        /// walked in flattened form, and names are appended as found, so duplicates remain.
        /// </summary>
        private IEnumerable<string> DeriveReferencedVisusWithoutResolvingToObjects()
        {
            List<string> retValue = new List<string>();
            FlatVisualElementList l = new FlatVisualElementList(_visualElemList);
            foreach (IVisualElem elem in l.FlatElements)
            {
                if (elem.IsFrame)
                {
                    retValue.AddRange(elem.FrameInformation.ContainedVisualizations);
                }
                IVisualElem8 elem8 = elem as IVisualElem8;
                if (elem8 != null)
                {
                    foreach (IInputEvent inputEvent in elem8.InputEvents)
                    {
                        foreach (IInputAction action in inputEvent.Actions)
                        {
                            IInputActionReferencesVisualizations refVisu = action as IInputActionReferencesVisualizations;
                            if (refVisu != null)
                            {
                                retValue.AddRange(refVisu.ReferencedVisuNames);
                            }
                        }
                    }
                }
            }
            foreach (var hotkeyInput in _hotKeys.ConfiguredHotkeys)
            {
                IExecuteStandardAction exeStandardAction = hotkeyInput.InputAction as IExecuteStandardAction;
                if (exeStandardAction != null && exeStandardAction.InputAction != null)
                {
                    IInputActionReferencesVisualizations refVisu = exeStandardAction.InputAction as IInputActionReferencesVisualizations;
                    if (refVisu != null)
                    {
                        retValue.AddRange(refVisu.ReferencedVisuNames);
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// The context gathers this object, the interface info, an identifier generator, library
        /// identifiers, local types and the helper. A visu-light target hands generation to its own
        /// generator and returns early. Otherwise the inputs FB is generated only when the global
        /// checks pass, the visualization code is always generated, and the inputs FB is added to
        /// the model afterwards. The dialog DUT comes last.
        /// </summary>
        private ILanguageModel GetFullLanguageModel(LanguageModelHelper helper)
        {
            Debug.Assert(helper != null, "helper != null");

            UniqueIdentifierGenerator idf = new UniqueIdentifierGenerator();
            // The identifier generator is seeded with the global signature names recorded in
            // _genLmmData before any code is generated.
            idf.AddDefinedGlobalSignature(_genLmmData.GlobalSignatureNames);

            VisualizationInterfaceInfo interfaceInfo = VisualizationInterfaceInfo.CreateIfNeeded(_metaObject.Name, _textDocument.Text, Utilities.IsDialogVisualization(_metaObject));
            ILocalCodegenTypesMap localTypes = LocalCodegenTypesMap.Singleton;
            CodeGenContext context = new CodeGenContext(this, interfaceInfo, idf, LibraryIdentifiersFactory.CreateLibraryIdentifiers(_metaObject), localTypes, helper);

            GlobalErrorChecks codeGenChecks = new GlobalErrorChecks(context);

            //version and compiler organization checks have to be put before any codegen Checks
            bool checkAgainstVisuLight = false;
            // The helper can set checkAgainstVisuLight through the ref argument even when it
            // returns no target.
            TargetVisuLight targetVisuLight = TargetVisuLightHelper.GetTargetVisuLight(_metaObject, ref checkAgainstVisuLight);

            // The visu-light path returns before CreateDialogDutIfNecessary, so no dialog DUT is
            // produced there.
            if (checkAgainstVisuLight || (targetVisuLight != null && targetVisuLight.IsTargetVisuLight()))
            {
                CodeGenerationVisuLight lot = new CodeGenerationVisuLight(context, codeGenChecks, targetVisuLight, checkAgainstVisuLight);
                lot.Generate(codeGenChecks);
                return context.LMHelp.LanguageModel;
            }

            CodeGenerationInputs gen = new CodeGenerationInputs(context);
            FunctionBlock retFromInput = null;

            // Lazy loading of referenced visualizations is triggered only when the inputs were
            // generated, that is only when the checks found no errors.
            if (codeGenChecks.NoErrors)
            {
                retFromInput = gen.Generate();
                TriggerVisuLazyLoadIfNecessary();
            }

            CodeGenerationVisu visuGen = new CodeGenerationVisu(context, gen);
            // Visualization code is generated even after failed checks; it receives the variables
            // the inputs generator used, which stay empty-handed when Generate did not run.
            visuGen.Generate(codeGenChecks, gen.UsedVariables);

            //this is where the FB is created and added to the languagemodel
            if (retFromInput != null)
            {
                // The inputs FB enters the model only after visualization generation, and only if
                // it was generated.
                retFromInput.AddToLanguageModel(helper.Builder, helper.LanguageModel, context.OmitUpToDateCheck);
            }

            CreateDialogDutIfNecessary(context);
            return context.LMHelp.LanguageModel;
        }

        /// <summary>
        /// Builds the interface info for the given usage; no info or no declared variables means
        /// there are no dialog parameters.
        /// </summary>
        private bool ContainsDialogParameters(VisualUsageType usage)
        {
            VisualizationInterfaceInfo interfaceInfo =
                VisualizationInterfaceInfo.CreateIfNeeded(_metaObject.Name, _textDocument.Text,
                                                          Utilities.IsDialogVisualization(usage));
            if (interfaceInfo == null)
            {
                return false;
            }
            return interfaceInfo.Variables.Length > 0;
        }

        /// <summary>
        /// Registers this object with the loading heuristic and adds a placeholder FB named after
        /// the object with the delayed-provision attribute. The FB also carries a checksum
        /// attribute taken from ObjectVersion. For Dialog and Form usage with parameters, a dialog
        /// DUT is added under the stable DialogDutGuid, also marked delayed, but without declaring
        /// any variables.
        /// </summary>
        private ILanguageModel GetDelayedLanguageModel(LanguageModelHelper helper)
        {
            VisuLibLoadingHeuristically.Singleton.NotifyOfLibVisu(this);

            FunctionBlock visuFB = new FunctionBlock(Common.GetVisuTypename(_metaObject.Name));
            visuFB.LanguageModelGuid = _metaObject.ObjectGuid;
            visuFB.AddAttribute("delayed_languagemodel_provision");
            // The checksum is the ObjectVersion value, that is a customized checksum or the meta
            // object timestamp plus _iTimestampOffset.
            visuFB.AddAttribute("uptodate_check_checksum", ObjectVersion.ToString());
            if (CompilerVersions.GE_V35_9)
            {
                // Only newer compilers (GE_V35_9) get IgnoreLinkAlways on the placeholder FB.
                visuFB.IgnoreLinkAlways = true;
            }
            visuFB.AddToLanguageModel(helper.Builder, helper.LanguageModel, false);
         
            VisualUsageType usage = Utilities.DeriveUsageType(_metaObject);
            if (usage == VisualUsageType.Dialog || usage == VisualUsageType.Form)
            {
                if (ContainsDialogParameters(usage))
                {
                    DUT dialoParameterDut = new DUT(_metaObject.Name + Common.DIALOG_DUT_EXTENSION);
                    dialoParameterDut.LanguageModelGuid = _genLmmData.DialogDutGuid;
                    //this attribute is as warning to codegeneration.
                    //the variables in this DUT are not generated, if the DUT is never visible
                    //Warning messages will be shown, if the transition from DUT without Variables generated to DUT 
                    //with variables generated then does not succeed.
                    //Conditions are better checked, when the visualization has a cycle dependacy (user forced call of FB)
                    // or has a HardwareDependacy (datasources) and there optimisation is disabled.
                    dialoParameterDut.AddAttribute("delayed_languagemodel_provision", _metaObject.ObjectGuid.ToString());
                    dialoParameterDut.AddToLanguageModel(helper.Builder, helper.LanguageModel, true);
                }                
            }

            return helper.LanguageModel;
        }

        /// <summary>
        /// Without an IMetaObject3 the value is 0. Otherwise a customization entry of type
        /// Func&lt;IMetaObject, long&gt; computes it, falling back to the meta object's TimeStamp,
        /// and _iTimestampOffset is added. A timestamp of 1000 with offset 2 gives 1002.
        /// </summary>
        internal long ObjectVersion
	    {
	        get
	        {
	            long ret = 0;
	            var mo3 = _metaObject as IMetaObject3;
	            if (mo3 != null)
	            {
                    Func<IMetaObject, long> checksumFunctionProvider = null;
                    var oemCustomization = APEnvironment.Engine.OEMCustomization;
                    if (oemCustomization.HasValue("Visualization", "ChecksumForOnlinechangeCheckFunc"))
                    {
                        // An entry of any other type makes the as-cast yield null, so the
                        // timestamp fallback is used.
                        checksumFunctionProvider =
                            oemCustomization.GetValue(
                                "Visualization", "ChecksumForOnlinechangeCheckFunc") as Func<IMetaObject, long>;
                    }
                    if (checksumFunctionProvider != null)
                    {
                        ret = checksumFunctionProvider(_metaObject);
                    }
                    else
                    {
	                    ret = mo3.TimeStamp;
                    }

                    ret += _iTimestampOffset;
	            }
	            return ret;
	        }
	    }

        private bool IsFromLibrary()
        {
            string dumb;
            return IsFromLibrary(out dumb);
        }

        /// <summary>
        /// Reads the Library flag and Id of the project that owns the meta object; both the meta
        /// object and the project are asserted, not checked, before use.
        /// </summary>
        private bool IsFromLibrary(out string projectId)
        {
            Debug.Assert(_metaObject != null, "_metaObject != null");
            IProject multiProject = APEnvironment.Engine.Projects.GetProjectByHandle(_metaObject.ProjectHandle);

            Debug.Assert(multiProject != null, "project != null");
            projectId = multiProject.Id;
            return multiProject.Library;
        }

		/// <summary>
		/// Only Dialog and Form usage with at least one interface variable gets a DUT. It uses the
		/// stable DialogDutGuid and a name made from the object name plus the dialog extension.
		/// Each variable is declared as a duplicate, except VARIABLE_AT variables.
		/// </summary>
		private void CreateDialogDutIfNecessary(CodeGenContext context)
		{
            Debug.Assert(context != null, "context != null");

            VisualUsageType usage = Utilities.DeriveUsageType(_metaObject);
            if (usage == VisualUsageType.Dialog || usage == VisualUsageType.Form)
			{
			    if (context.InterfaceInfo != null && context.InterfaceInfo.Variables.Length > 0)
			    {
			        DUT dialoParameterDut = new DUT(_metaObject.Name + Common.DIALOG_DUT_EXTENSION);
			        dialoParameterDut.LanguageModelGuid = _genLmmData.DialogDutGuid;
			        foreach (VarInfo info in context.InterfaceInfo.Variables)
			        {
			            if (info.vartype != VarInfo.VarType.VARIABLE_AT)
			            {
			                // Duplicates are declared, so the DUT does not share VarInfo instances
			                // with the interface info.
			                dialoParameterDut.DeclareVariable(info.Duplicate());
			            }
			        }

			        dialoParameterDut.AddToLanguageModel(context.LMHelp.Builder, context.LMHelp.LanguageModel,
			                                             context.OmitUpToDateCheck);
			    }
			}
		}

	    public IHotkeysConfiguration Hotkeys
	    {
	        get
	        {
                return _hotKeys;
	        }
	    }

        public IVisualizationLanguageModelGuidInfo LanguageModelGuidInfo
        {
            get
            {
                return _genLmmData;
            }
        }


        /// <summary>
        /// The returned enumerable keeps a reference to this object and filters by whichElems when
        /// it is enumerated.
        /// </summary>
        public IEnumerable<IVisualElem> GetVisualElems(EVisualElemType whichElems)
        {
            return new VisualElemEnumerable(this, whichElems);
        }

	    /// <summary>
	    /// Setting true drops _genLmmData and clears OwningObjectGuid on every flattened element
	    /// and on every IVisualElem6 sub-element, so those values take no part in a generic
	    /// comparison. Setting false only stores the flag and restores nothing.
	    /// </summary>
	    public bool PrepareForGenericDiff
	    {
	        get
	        {
	            return _bPrepareForGenericDiff;
	        }
	        set
	        {
	            _bPrepareForGenericDiff = value;
	            if (_bPrepareForGenericDiff)
	            {
	                _genLmmData = null;
                    FlatVisualElementList list = new FlatVisualElementList(_visualElemList);
	                foreach (IVisualElem elem in list.FlatElements)
	                {
	                    elem.OwningObjectGuid = Guid.Empty;
	                    if (elem is IVisualElem8)
	                    {
                            FlatVisualElementList subElemList = new FlatVisualElementList(((IVisualElem8)elem).GetSubElements());
	                        foreach (IVisualElem subelem in subElemList.FlatElements)
	                        {
	                            if (subelem is IVisualElem6)
	                            {
	                                subelem.OwningObjectGuid = Guid.Empty;
	                            }
	                        }

	                    }
	                }
	            }
	        }
	    }

#region IFindReplace Members

	    /// <summary>
	    /// The cached visitor is cleared first, so each call collects blocks afresh. Element blocks
	    /// come first, then any hotkey blocks. With 3 element blocks and 2 hotkey blocks the result
	    /// has 5 entries, the hotkey ones at indices 3 and 4.
	    /// </summary>
	    public SearchableTextBlock[] GetSearchableTextBlocks()
	    {
            m_TextBlocksVisitor = null;
	        CollectSearchableTextBlocksVisitor visitor = GetCollectSearchableTextBlocksVisitor();
            Debug.Assert(visitor.Result != null);
            IFindReplace fr = _hotKeys as IFindReplace;
            SearchableTextBlock[] result = new SearchableTextBlock[0];
            if (fr != null)
            {
                result = fr.GetSearchableTextBlocks();
            }
            SearchableTextBlock[] ret = new SearchableTextBlock[visitor.Result.Count + result.Length];
            visitor.Result.CopyTo(ret, 0);
            Array.Copy(result, 0, ret, visitor.Result.Count, result.Length);
            return ret;
	    }

/// <summary>
/// The offset part is the edit column within whatever text the base position names. Hotkey
/// positions are forwarded with the full position and interface-text positions edit the document
/// line. Element positions first let complex property listeners react, then edit the text member's
/// value by its type, or an input action, the instance name or a trace channel text. Each element
/// edit stores the value back and marks the element for repaint.
/// </summary>
public void Replace(long nPosition, int nLength, string stReplacement)
        {
            long nPositionWithoutOffset;
            short shOffset;

            PositionHelper.SplitPosition(nPosition, out nPositionWithoutOffset, out shOffset);

            // Classification uses only the base position, without the offset part.
            VisualSourcePosition position = new VisualSourcePosition();
            position.Position = nPositionWithoutOffset;
            if (position.HotkeyPosition)
            {
                IFindReplace find = _hotKeys as IFindReplace;
                if (find != null)
                {
                    // The hotkey configuration gets the original packed position, so it can split
                    // off the offset itself.
                    find.Replace(nPosition, nLength, stReplacement);
                }
            }
            else if (position.VisuInputdefinition)
            {
                ITextDocument interf = this.Interface;
                int iLine = position.VisuInputLine;
                // Negative line numbers are ignored without change.
                if (iLine >= 0)
                {
                    // Removal and insertion use the same absolute offset. With line start 20,
                    // offset 4, length 3 and "abc", characters 24 to 26 are replaced by "abc".
                    int iOffset = (int)interf.GetLineStartOffset(iLine) + shOffset;
                    interf.Remove(iOffset, nLength);
                    interf.Insert(iOffset, stReplacement);
                }
            }
            else
            {
                // Element?
                short id = position.ElementNumber;

                if (id != -1 && id >= 0)
                {
                    IVisualElem elem = null;
                    ushort usPosition;

                    // Resolve Id to element
                    if (VisualElemList.Count > 0 && VisualElemList[0] is IVisualElem6)
                    {
                        elem = FindElementById((int)id);
                    }
                    else
                    {
                        if (id < VisualElemList.Count)
                        {
                            elem = VisualElemList[(int)id];
                        }
                    }

                    // Element found
                    if (elem != null)
                    {
                        // Finds the member addressed by a type-node position; it stays null for
                        // other position kinds.
                        IVisualElemMember memberT = GetVisualElemTextMember(position, elem);
                        ITypeNodeTree tnt = elem.DescriptionTree;
                        // Every top-level node tree is walked on each replace; listeners fire only
                        // where the node's CRC id equals the member's Id.
                        foreach (ITypeNode node in tnt.TypeNodes)
                        {
                            ReplaceInTypeNodes(memberT, elem, tnt, node, shOffset, nLength, stReplacement);
                        }
                        if (memberT != null)
                        {
                            // Is variable replacer
                            if (memberT.Value is IVariableWithConversion)
                            {
                                IVariableWithConversion varConvA = memberT.Value as IVariableWithConversion;
                                if (position.IsSubValueConversion)
                                {
                                    string stConv = varConvA.Conversion;
                                    stConv = stConv.Remove(shOffset, nLength);
                                    stConv = stConv.Insert(shOffset, stReplacement);
                                    varConvA.Conversion = stConv;
                                    // Reassigning the value stores the edited object back on the
                                    // member after changing its property.
                                    memberT.Value = varConvA;
                                    elem.Repaint = true;
                                }
                                else // Variable or unitform
                                {
                                    string stVar = varConvA.Variable;
                                    stVar = stVar.Remove(shOffset, nLength);
                                    stVar = stVar.Insert(shOffset, stReplacement);
                                    varConvA.Variable = stVar;
                                    memberT.Value = varConvA;
                                    elem.Repaint = true;
                                }
                            }
                            else if (memberT.Value is IConstantWithOptionalExpression)
                            {
                                IConstantWithOptionalExpression constantWithOptionalExpression = memberT.Value as IConstantWithOptionalExpression;
                                // Only sub-value positions edit the expression; any other position
                                // leaves a constant member unchanged.
                                if (position.IsSubValue)
                                {
                                    string stConv = constantWithOptionalExpression.Expression;
                                    stConv = stConv.Remove(shOffset, nLength);
                                    stConv = stConv.Insert(shOffset, stReplacement);
                                    constantWithOptionalExpression.Expression = stConv;
                                    memberT.Value = constantWithOptionalExpression;
                                    elem.Repaint = true;
                                }
                            }
                            else // Other member
                            {
                                {
                                    // Any other member value is edited as a string. "Start" with
                                    // offset 1, length 2 and "XY" becomes "SXYrt".
                                    string stText = memberT.Value as string;
                                    stText = stText.Remove(shOffset, nLength);
                                    stText = stText.Insert(shOffset, stReplacement);
                                    memberT.Value = stText;
                                    elem.Repaint = true;
                                }
                            }
                        }
                        else // Not a member
                        {
                            // Configured Hotkeys
                            if (position.ConfiguredInput)
                            {
                                // Event and action numbers select the action to edit; the event
                                // number is checked against the event count, the action number is
                                // not.
                                int iInputEventNr = position.ConfiguredInputEventNr;
                                int iInputActionNr = position.ConfiguredInputActionNr;
                                string stEventName = string.Empty;
                                IInputConfiguration ic = elem.InputConfiguration;

                                if (iInputEventNr >= 0 && iInputEventNr < ic.InputEvents.Length)
                                {
                                    IInputAction action = ic.InputEvents[iInputEventNr].Actions[iInputActionNr];
                                    if (action is IFindReplace)
                                    {
                                        (action as IFindReplace).Replace(nPosition, nLength, stReplacement);
                                    }
                                }
                                // The element is marked for repaint whether or not an action was
                                // edited.
                                elem.Repaint = true;
                            }
                            // ElementName
                            else if (position.ElementName)
                            {
                                // The instance name is edited with the same remove-then-insert
                                // step at the offset.
                                Debug.Assert(elem.InstanceName != null);
                                string instanceName = elem.InstanceName;
                                instanceName = instanceName.Remove(shOffset, nLength);
                                instanceName = instanceName.Insert(shOffset, stReplacement);
                                elem.InstanceName = instanceName;
                                elem.Repaint = true;
                            }
                            // Element-specific text
                            else if (position.IsElementSpecificPosition(out usPosition))
                            {
                                IVisualElemMember traceMember = elem.GetVisualElemMember("Trace");
                                if (traceMember != null && traceMember.Value is ITraceMgrPacketContainer)
                                {
                                    EEditorPosition editorPos = EEditorPosition.None;
                                    int iArrayIndex = -1;
                                    editorPos = APEnvironment.EditorPositionCalculator.DetermineEditorPosition((EEditorPosition)usPosition, ref iArrayIndex);
                                    // Any decoded position other than None with an array index
                                    // passes here, but only the two channel kinds below change
                                    // text.
                                    if (editorPos != EEditorPosition.None && iArrayIndex != -1)
                                    {
                                        ITraceMgrPacketContainer packetContainer = (ITraceMgrPacketContainer)traceMember.Value;
                                        ITraceMgrPacket packet = packetContainer.Packet;
                                        if ((packet?.Appearance?.Diagram as IDiagramSettings5)?.VariableSettings != null)
                                        {
                                            string text = null;
                                            ITrendVariableDisplayInfo displayInfo = (packet?.Appearance?.Diagram as IDiagramSettings5)?.VariableSettings?[iArrayIndex];
                                            if (displayInfo != null)
                                            {
                                                switch (editorPos)
                                                {
                                                    case EEditorPosition.ChannelList:
                                                        {
                                                            text = displayInfo.VariableName;
                                                            text = text.Remove(shOffset, nLength);
                                                            text = text.Insert(shOffset, stReplacement);
                                                            displayInfo.VariableName = text;
                                                            // The same container is reassigned after its display
                                                            // info was changed, so the member stores the update.
                                                            traceMember.Value = packetContainer;
                                                        }
                                                        break;
                                                    case EEditorPosition.ChannelRange:
                                                        {
                                                            text = displayInfo.VisibilityValue;
                                                            text = text.Remove(shOffset, nLength);
                                                            text = text.Insert(shOffset, stReplacement);
                                                            displayInfo.VisibilityValue = text;
                                                            traceMember.Value = packetContainer;
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Type-node positions carry a node id. The node is looked up in the element's own tree and
        /// then in its complex inputs. The element member at the node's complete path is tried
        /// first, and then each complex input's member by the node's CRC id. Any other position, or
        /// an id of -1, yields null.
        /// </summary>
        public IVisualElemMember GetVisualElemTextMember(VisualSourcePosition pos, IVisualElem elem)
        {
            IVisualElemMember member = null;
            if (pos.IsTypeNodePosition)
            {
                short shCRCIdNumber = pos.TypeNodeId;
                if (shCRCIdNumber != -1)
                {
                    // Debug builds assert node ids below 0x1000.
                    Debug.Assert((shCRCIdNumber < 0x1000));
                    ITypeNode tn = FindTypeNodeById(elem, shCRCIdNumber);
                    if (tn != null)
                    {
                        member = elem.GetVisualElemMember(tn.CompletePath);
                        if (member != null)
                        {
                            return member;
                        }

                        foreach (IComplexInput complexInput in elem.InputConfiguration.ComplexInputs)
                        {
                            // Each complex input is cast to IComplexInput2 without a check, so
                            // every entry in ComplexInputs must implement it.
                            member = ((IComplexInput2)complexInput).GetVisualElemMember(tn.CRCIdNumber);
                            if (member != null)
                            {
                                return member;
                            }
                        }
                    }
                }
            }
            return member;
        }
#endregion


#region Private methods
        /// <summary>
        /// Identifies the global image pool object that NotifyConverted looks up in the project.
        /// </summary>
        private static readonly Guid GUID_GLOBALIMAGEPOOLOBJECT = new Guid("{FC78C95F-A5AE-4a77-AECD-C933E8F27592}");
        /// <summary>
        /// Property key under which IsVisible reads the visual property.
        /// </summary>
        private static readonly Guid GUID_VISUALPROPERTY = new Guid("{477D844B-9B2A-407E-90A4-D36FD6DDE2FC}");
        public const string DEFAULTINPUT_FB = "VisuFbInputBase";
        
        public const int DEFAULT_WIDTH = 1024;
		public const int DEFAULT_HEIGHT = 768;

		/// <summary>
		/// Member paths of element texts and tooltips; NotifyConverted rewrites their line-break
		/// placeholders.
		/// </summary>
		public const string TEXT = "m_StaticTexts.pstText";
		public const string TOOLTIP = "m_StaticTexts.pstToolTip";

		/// <summary>
		/// Member paths of the plain and button bitmap ids that NotifyConverted moves into the
		/// image pool.
		/// </summary>
		private static readonly string BITMAP_ID = "m_stStaticID";
		private static readonly string BUTTON_BITMAP_ID = "m_BitmapInfo.m_stStaticID";

        /// <summary>
        /// Initial interface text: a VAR_IN_OUT block with one tab-only line and no declarations.
        /// </summary>
        private const string DEFAULT_INPUT_TEXT = "VAR_IN_OUT\n\t\nEND_VAR";

        #region Serialized private members

        /// <summary>
        /// Counter behind UniqueIdentifier; it is serialized but marked NoCopy for duplication.
        /// </summary>
        [DefaultSerialization("LastUsedIdForIdentifier")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.NoCopy)]
        //aka GenElemInst_
        private Int32 _iLastUsedIdForIdentifier = 0;

        [DefaultSerialization("TextDocument")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        private ITextDocument _textDocument;

        /// <summary>
        /// Read by GeneralGvlsCreated and by GetStatusCode, which tells 2 from 4 by it.
        /// </summary>
        [DefaultSerialization("GvlCreated")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        private bool _bGvlCreated = false;

		// embedded language model
        [DefaultSerialization("LMEntry")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        private string _stGeneratedLanguageModel = null;

        //info of the Language Model from deserialization
        [DefaultDuplication(DuplicationMethod.Clone)]
        internal bool _bHadCachedLanguageModel = false;

        /// <summary>
        /// Stored with a default of 0, so data saved without this key loads as minor version 0.
        /// </summary>
        [DefaultSerialization("LMVerMinor")]
        [StorageVersion("3.3.0.10")]
        [StorageDefaultValue(0)]
        [DefaultDuplication(DuplicationMethod.Clone)]
        private int _iLanguageModelMinorVersion = 0;

        /// <summary>
        /// Stored with a default of 0; the MajorLanguageModelVersion setter keeps it at 0 or 1.
        /// </summary>
        [DefaultSerialization("LMVerMajor")]
        [StorageVersion("3.3.0.10")]
        [StorageDefaultValue(0)]
        [DefaultDuplication(DuplicationMethod.Clone)]
        private int _iLanguageModelMajorVersion = 0;

        #endregion

        #region Gateway

        /// <summary>
        /// The getter always yields null and the setter drops the value, so data stored under this
        /// key is read and then discarded.
        /// </summary>
        [DefaultSerialization("LastVisuLanguageModelEntry")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.NoCopy)]
        private string ObsoleteSavedLanguageModel
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Serializes the id generator as text through StoreToString and RestoreFromString.
        /// </summary>
        [DefaultSerialization("UniqueIdGenerator")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.NoCopy)]
        private string UniqueIdGeneratorString
        {
            get
            {
                return _idGen.StoreToString();
            }
            set
            {
                _idGen.RestoreFromString(value);
            }
        }

        /// <summary>
        /// Holds the guids and descriptions of generated entries shared by both generation paths.
        /// PrepareForGenericDiff sets it to null, and AfterDeserialize recreates it.
        /// </summary>
        [DefaultSerialization("GeneratedLMMDescriptions")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        public GeneratedLanguageModelEntriesData _genLmmData = new GeneratedLanguageModelEntriesData(true);

        [DefaultSerialization("ProfileCompatibilityId")]
        [StorageVersion("3.3.0.0")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        private long _lProfileCompatibilityId = -1;

        /// <summary>
        /// Created in the constructor and replaced by deserialized or cloned data.
        /// </summary>
        [DefaultSerialization("Hotkeys")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        [StorageVersion("3.3.1.0")]
        private IHotkeysConfiguration _hotKeys;

        #endregion
                
		//list of visual elements
		private IVisualElemList _visualElemList;

		//meta object owning this visual object
		private IMetaObject _metaObject;
        private LocalUniqueIdGenerator _idGen = new LocalUniqueIdGenerator();
        /// <summary>
        /// Added to ObjectVersion; any nonzero value makes GetStatusCode report 6.
        /// </summary>
        internal int _iTimestampOffset = 0;   
        /// <summary>
        /// Starting point of the next free-id search; GetNextFreeElemId updates it.
        /// </summary>
        internal int _nLastElementId = 0;

        /// <summary>
        /// Cached visitor from GetCollectSearchableTextBlocksVisitor; GetSearchableTextBlocks
        /// resets it.
        /// </summary>
        private CollectSearchableTextBlocksVisitor m_TextBlocksVisitor;
        private bool _bPrepareForGenericDiff;

        #region Properties

        internal string MessageGuidPragma
        {
            get
            {
                Guid g = Guid.Empty;
                if (_metaObject != null)
                {
                    g = _metaObject.ObjectGuid;
                }
                return "{nobp}" + Utilities.GetMessageGuidPragma(g);
            }
        }

        internal GeneratedLanguageModelEntriesData LanguageModelEntries
        {
            get
            {
                return _genLmmData;
            }
        }

        /// <summary>
        /// Throws without a meta object; the result is null when the property is missing or of
        /// another type.
        /// </summary>
        internal VisualProperty Properties
        {
            get
            {
                if (_metaObject == null)
                {
                    throw new InvalidOperationException("This object does not belong to a meta object.");
                }
                return _metaObject.GetProperty(VisualProperty.Guid) as VisualProperty;
            }
        }

        #endregion Properties

        /// <summary>
        /// Size without background image lookup, unless the size mode itself requires it.
        /// </summary>
        internal Size CalculateSize()
	    {
	        Size dummy = Size.Empty;
	        return CalculateSize(false, out dummy);
	    }	    

        /// <summary>
        /// Absolute size mode returns the stored size at once. Otherwise the result is the union of
        /// all top-level element rectangles and an empty rectangle at the origin, so the size
        /// always measures from (0,0). Background-bitmap mode also loads the image and adds its
        /// rectangle. Elements at (10,10,100,50) and (200,0,40,40) give a size of 240 by 60.
        /// </summary>
        internal Size CalculateSize(bool bDetermineBgImageSize, out Size sizeBackgroundBitmap)
	    {
            sizeBackgroundBitmap = Size.Empty;
	        bool bVisuSizeFromBackgroundBitmap = false;
	        // Properties throws without a meta object, so CalculateSize needs one as well.
	        if (Properties != null)
	        {
	            if (Properties.VisuSizeMode == VisualVisuSizeMode.VisuSizeAbsolut)
	            {
	                return Properties.Size;
	            }
                else if (Properties.VisuSizeMode == VisualVisuSizeMode.VisuSizeFromBackgroundBitmap)
	            {
	                bVisuSizeFromBackgroundBitmap = true;
	                // Background-bitmap mode forces the image lookup even when the caller did not
	                // ask for it.
	                bDetermineBgImageSize = true;
	            }
	        }
			
            Rectangle regionUnion = new Rectangle(0, 0, 0, 0);
            for (int i = 0; i < _visualElemList.Count; i++)
            {
                IVisualElem elem = _visualElemList[i];
                Rectangle rect = new Rectangle();
                elem.GetRect(ref rect, true, true);
                regionUnion = Rectangle.Union(rect, regionUnion);
            }

            IVisualElemList3 visualElemList3 = VisualElemList as IVisualElemList3;
            IBackgroundSettings background = visualElemList3 != null ? visualElemList3.Background : null;

            if (bDetermineBgImageSize && background != null && background.UseBackgroundBitmap)
	        {
	            string backgroundBitmapId = background.BackgroundBitmapId;
	            if (backgroundBitmapId != null && backgroundBitmapId.Length > 0)
	            {
	                Image backgroundImage = null;
	                // The primary project handle is used only on older compilers; newer ones
	                // (GE_V35_8) search from the object's own project.
	                int nProjHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
                    IImagePoolSearcher searcher = APEnvironment.CreateImagePoolSearcher();
                    if (CompilerVersions.GE_V35_8)
                    {
                        searcher.Initialize(_metaObject.ProjectHandle, _metaObject.ObjectGuid, false);
                    }
                    else
                    {
                        searcher.Initialize(nProjHandle, _metaObject.ObjectGuid, false);
                    }
                    IImagePoolObject imagePoolObj = searcher.SearchForImagePool(backgroundBitmapId);
                    
	                if (imagePoolObj != null)
	                {
	                    // The bitmap id may be dot-qualified; only its last segment names the
	                    // image in the found pool, as "Pool.img" gives "img".
	                    string[] ids = backgroundBitmapId.Split('.');
	                    backgroundImage = imagePoolObj.GetImageFromID(ids[ids.Length - 1]);
	                }

	                if (backgroundImage != null)
	                {
	                    sizeBackgroundBitmap.Width = backgroundImage.Width;
	                    sizeBackgroundBitmap.Height = backgroundImage.Height;
	                }

	            }
	        }
	        // The image rectangle is anchored at the origin, so a 300 by 200 image widens a 240 by
	        // 60 union to 300 by 200.
	        if (bVisuSizeFromBackgroundBitmap)
	        {
	            Rectangle bgImageRect = new Rectangle(0, 0, sizeBackgroundBitmap.Width, sizeBackgroundBitmap.Height);
	            regionUnion = Rectangle.Union(bgImageRect, regionUnion);
	        
	        }
            return regionUnion.Size;   
	    }

        internal bool GeneralGvlsCreated
        {
            get
            {
                return _bGvlCreated;
            }
        }

#region call AFTER serialization

        /// <summary>
        /// Rebinds the text document's id generator. A legacy embedded language model string is
        /// reduced to a flag and dropped. Every input method name gets a method entry with a new
        /// guid if missing. Then elements whose id is still -1 are numbered.
        /// </summary>
        public override void AfterDeserialize()
        {
            _textDocument.SetUniqueIdGenerator(UniqueIdGenerator);

            if (_stGeneratedLanguageModel != null)
            {
                _bHadCachedLanguageModel = true;
                _stGeneratedLanguageModel = null;
            }
            foreach (string sigName in FunctionBlockTemplates.GetAllInputMethodNames())
            {
                // _genLmmData is recreated here only when at least one input method name is
                // enumerated.
                if (_genLmmData == null)
                {
                    _genLmmData = new GeneratedLanguageModelEntriesData(true);
                }
                if (!_genLmmData.VisuInputsPou.Methods.ContainsKey(sigName))
                {
                    _genLmmData.VisuInputsPou.AddMethod(sigName, Guid.NewGuid());
                }

            }
            CheckIdGeneration();

        }

        public override void AfterClone()
        {
            _textDocument.SetUniqueIdGenerator(UniqueIdGenerator);
        }
#endregion

	    /// <summary>
	    /// 6 when a timestamp offset is set. With no offset, 4 when GVLs were created and 2 when
	    /// they were not.
	    /// </summary>
	    public int GetStatusCode()
	    {
            if (_iTimestampOffset == 0)
            {
                if (_bGvlCreated == false)
                {
                    return 2; // not created anymore 
                }
                else
                {
                    return 4; // uptodate
                }
            }
            return 6; // changed
	    }

		/// <summary>
		/// Reads the TypeGuid attribute from this class, so the value always matches the attribute
		/// at the top.
		/// </summary>
		public static Guid TypeGuid 
		{
			get 
			{
				return ((TypeGuidAttribute)(typeof(VisualObject).GetCustomAttributes(typeof(TypeGuidAttribute), false)[0])).Guid;	
			}
		}

		public static Guid NamespaceGuid 
		{
			get 
			{
				return Guids.VisualNamespace;
			}
		}

        /// <summary>
        /// Searches the flattened element tree and returns the first IVisualElem6 with the given
        /// id, or null.
        /// </summary>
        public IVisualElem FindElementById(int iId)
		{
            foreach (var pair in new FlatVisualElementList(_visualElemList))
			{
				IVisualElem6 elem6 = pair.Element as IVisualElem6;
				if (elem6 != null && elem6.Id == iId)
				{
					return elem6;	
				}
			}
			return null;
		}
		
        /// <summary>
        /// Walks the node and all its descendants depth-first. A node marked with the
        /// ComplexPropertyChangeListener attribute whose CRC id equals the member's Id gets a
        /// listener created from the guid in that attribute. The listener then applies the same
        /// replacement.
        /// </summary>
        private void ReplaceInTypeNodes(IVisualElemMember member, IVisualElem elem, ITypeNodeTree tnt, ITypeNode node, int nPositionOffset, int nLength, string stReplacement)
        {
            if (Utilities.NodeHasOldAttribute(node, 0, "ComplexPropertyChangeListener"))
            {
                if (member != null && node.CRCIdNumber == member.Id)
                {
                    string str = node.Attributes.GetAttributeValue("ComplexPropertyChangeListener");
                    // The attribute value is parsed with new Guid, which throws FormatException
                    // for text that is not a guid.
                    IComplexPropertyChangeListener listener = APEnvironment.TryCreateComplexPropertyChangeListener(new Guid(str));
                    if (listener != null)
                    {
                        listener.Replace(nPositionOffset, nLength, stReplacement, elem as IVisualElemMemberProvider, _metaObject.ObjectGuid, node, node.CRCIdNumber, tnt);
                    }
                }
            }

            {
                int nChildCount = node.ChildCount;
                for (int i = 0; i < nChildCount; i++)
                {
                    ITypeNode child = node.GetChild(i);
                    ReplaceInTypeNodes(member, elem, tnt, child, nPositionOffset, nLength, stReplacement);
                }
            }
        }

		/// <summary>
		/// Searches the element's description tree first and then each complex input's tree,
		/// returning the first depth-first match.
		/// </summary>
		private ITypeNode FindTypeNodeById(IVisualElem elem, Int16 sId)
		{
			foreach (ITypeNode tn in elem.DescriptionTree.TypeNodes)
			{
				ITypeNode resultNode = null;
				resultNode = FindTypeNodeById(tn, sId);
				if (resultNode != null)
				{
					return resultNode;
				}
			}

			foreach (IComplexInput complexInput in elem.InputConfiguration.ComplexInputs)
			{
				foreach (ITypeNode tn in complexInput.DescriptionTree.TypeNodes)
				{
					ITypeNode resultNode = null;
					resultNode = FindTypeNodeById(tn, sId);
					if (resultNode != null)
					{
						return resultNode;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Matches on IdNumber, not on CRCIdNumber, and checks the parent before its children.
		/// </summary>
		private ITypeNode FindTypeNodeById(ITypeNode tnParent, Int16 sId)
		{
            Debug.Assert(tnParent != null);
			if (tnParent.IdNumber == sId)
			{
				return tnParent;
			}
		    foreach (ITypeNode n in tnParent)
		    {
		        ITypeNode resultNode = FindTypeNodeById(n, sId);
		        if (resultNode != null)
		        {
		            return resultNode;
		        }
		    }
			return null;
		}
		
		/// <summary>
		/// The hotkeys get the position range reserved for them, which is the same range that
		/// HotkeyPosition recognizes.
		/// </summary>
		private void CreateHotkeysConfiguration()
		{
            _hotKeys = new VisualEditor.Hotkeys.HotkeyConfiguration();
            long start;
            long end;
            VisualSourcePosition.GetHotkeysRange(out start, out end);
            _hotKeys.Initialize(start, end);
		}

        /// <summary>
        /// Only top-level elements are checked for an id of -1. One such element renumbers every
        /// element, nested ones included, from 0, replacing existing ids.
        /// </summary>
        private void CheckIdGeneration()
        {
            bool bIdGeneration = false;
            for (int i = 0; i < _visualElemList.Count; i++)
            {
                IVisualElem6 elem6 = _visualElemList.GetVisualElem(i) as IVisualElem6;
                if (elem6 != null)
                {
                    if (elem6.Id == -1)
                    {
                        bIdGeneration = true;
                        break;
                    }
                }
            }

            if (bIdGeneration)
            {
                int nElemId = 0;
                for (int i = 0; i < _visualElemList.Count; i++)
                {
                    InitElementId(_visualElemList.GetVisualElem(i) as IVisualElem6, ref nElemId);
                }
            }
        }

        /// <summary>
        /// Numbers in pre-order: a top element A with nested B and C, then D, gives A 0, B 1, C 2,
        /// D 3. Each element is cast to IVisualElem5 without a check.
        /// </summary>
        private void InitElementId(IVisualElem6 elem, ref int nElemId)
        {
            if (elem != null)
            {
                elem.Id = nElemId++;
                IVisualElem[] nested = ((IVisualElem5)elem).NestedElements;
                if (nested != null)
                {
                    foreach (IVisualElem child in nested)
                    {
                        InitElementId(child as IVisualElem6, ref nElemId);
                    }
                }
            }
        }

        /// <summary>
        /// Tries ids upward from _nLastElementId until no element uses one, then stores it. With
        /// _nLastElementId 5 and ids 5 and 6 taken it returns 7. Until an element takes 7, the next
        /// call returns 7 again.
        /// </summary>
        private int GetNextFreeElemId()
        {
            int nNextFreeElemId = _nLastElementId - 1;
            bool bFreeElemIdFound = false;
            while (!bFreeElemIdFound)
            {
                nNextFreeElemId++;
                bFreeElemIdFound = true;
                for (int i = 0; i < _visualElemList.Count; i++)
                {
                    CheckFreeElemId((_visualElemList.GetVisualElem(i) as IVisualElem6), nNextFreeElemId, ref bFreeElemIdFound);      
                }
            }
            _nLastElementId = nNextFreeElemId;
            return nNextFreeElemId;
        }

        /// <summary>
        /// The flag is only ever cleared, so one match anywhere in the tree makes the id taken.
        /// Nested elements and IVisualElem8 sub-elements are searched; a match returns early from
        /// that element only.
        /// </summary>
        private void CheckFreeElemId(IVisualElem6 elem, int nElemId, ref bool bFreeElemIdFound)
        {
            if (elem != null)
            {
                if (elem.Id == nElemId)
                {
                    bFreeElemIdFound = false;
                    return;
                }
                IVisualElem[] nested = ((IVisualElem5)elem).NestedElements;
                if (nested != null)
                {
                    foreach (IVisualElem child in nested)
                    {
                        CheckFreeElemId(child as IVisualElem6, nElemId, ref bFreeElemIdFound);
                    }
                }

                //think out nested elems within subelements...
                IVisualElem8 elem8a = elem as IVisualElem8;
                if (elem8a != null)
                {
                    IVisualElemList subs = elem8a.GetSubElements();
                    foreach (IVisualElem sub in subs)
                    {
                        CheckFreeElemId(sub as IVisualElem6, nElemId, ref bFreeElemIdFound);
                    }
                }
            }
        }

        private bool PreventLanguageModelByCustomization()
        {
            IOEMCustomization oemCustomization = APEnvironment.Engine.OEMCustomization;
            // Generation is blocked only when the customization value exists and is true.
            if (oemCustomization.HasValue("VisualObject", "NoLanguageModel") && oemCustomization.GetBoolValue("VisualObject", "NoLanguageModel"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Blocks generation for visualizations used in internal mode, or when the deferral
        /// singleton defers this object.
        /// </summary>
        private bool PreventLanguageModelByContext()
        {
            if (VisualModeUtilities.IsVisualizationUsedInInternalMode(MetaObject))
            {
                return true;
            }
            if (DeferredVisualObjectLanguageModelProvision.Singleton.DeferObjectIfNecessary(this))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The customization check runs before the meta object check, so it returns an empty string
        /// even for an object without a meta object. The output wraps the generated content in a
        /// "language-model" element with application-id and object-id attributes, plus library-id
        /// for library projects.
        /// </summary>
        private string DoGetLanguageModel(List<List<string>> codeTables)
        {

            if (PreventLanguageModelByCustomization())
            {
                return string.Empty;
            }

            if (_metaObject == null)
            {
                throw new InvalidOperationException("This object does not belong to a meta object.");
            }

            if (PreventLanguageModelByContext())
            {
                return string.Empty;
            }


            StringWriter sout = null;
            XmlTextWriter xw = null;
            try
            {
                sout = new StringWriter();

                xw = new XmlTextWriter(sout);
                
                xw.WriteStartElement("language-model");
                string projectId;
                if (IsFromLibrary(out projectId))
                {
                    xw.WriteAttributeString("library-id", projectId);
                }
                xw.WriteAttributeString("application-id", ApplicationGuid.ToString());
                xw.WriteAttributeString("object-id", _metaObject.ObjectGuid.ToString());
                // The generated content is written raw, without escaping, because it is already
                // XML text.
                xw.WriteRaw(GenerateLanguageModel(codeTables));
                xw.WriteEndElement();
            }
            finally
            {
                if (xw != null)
                {
                    // Both writers are closed before ToString is read; a StringWriter still
                    // returns its text after Close.
                    xw.Close();
                }

                if (sout != null)
                {
                    sout.Close();
                }
            }
            return sout.ToString();

        }

        /// <summary>
        /// Builds and visits the collector once and reuses it until m_TextBlocksVisitor is cleared.
        /// </summary>
        private CollectSearchableTextBlocksVisitor GetCollectSearchableTextBlocksVisitor()
        {
            if (m_TextBlocksVisitor == null)
            {
                m_TextBlocksVisitor = new CollectSearchableTextBlocksVisitor();
                m_TextBlocksVisitor.visit(this);
            }
            return m_TextBlocksVisitor;
        }

        //this method currently generates an entire LM, not only the textual part which might be more than desired...
        private string GenerateLanguageModel(List<List<string>> codeTables)
	    {
            // Builds the content of the textual model. The inputs FB is generated only when the
            // textual checks pass, and the visualization POUs are always generated. Output order
            // is version comment, compatibility registration, visualization code, inputs code, and
            // for Dialog or Form usage with parameters a dialog DUT. Any exception adds an error
            // message with the details and is rethrown.
            Debug.Assert(_metaObject != null);

	        StringWriter sout = null;
	        XmlWriter xmlret = null;

	        try
	        {
                Guid appGuid = ApplicationGuid;
                UniqueIdentifierGenerator idf = new UniqueIdentifierGenerator();
                idf.AddDefinedGlobalSignature(_genLmmData.GlobalSignatureNames);

                VisualizationInterfaceInfo interfaceInfo;
                // Older compilers build the interface info without the dialog flag.
                if (CompilerVersions.GE_V33_2_0)
                {
                    interfaceInfo = VisualizationInterfaceInfo.CreateIfNeeded(_metaObject.Name, _textDocument.Text, Utilities.IsDialogVisualization(_metaObject));
                }
                else
                {
                    interfaceInfo = VisualizationInterfaceInfo.CreateIfNeeded(_metaObject.Name, _textDocument.Text, false);
                }
                ILocalCodegenTypesMap localTypes = LocalCodegenTypesMap.Singleton;
                CodeGenContext context = new CodeGenContext(this, interfaceInfo, idf, LibraryIdentifiersFactory.CreateLibraryIdentifiers(_metaObject), localTypes, null);
                
                GlobalErrorChecks_Textual codeGenChecks = new GlobalErrorChecks_Textual(context);

                // get the structure model for the inputs (FB)
                STInputsGenerator structGen = new STInputsGenerator(context);
                
                string stInputs = string.Empty;
                List<string> createdComplexInputInstances = new List<string>();
                if (codeGenChecks.NoErrors)
                {
                                        
                    // get the code for the inputs (FB)
                    stInputs = structGen.GenerateLanguageModel(createdComplexInputInstances);
                }

                // The usage type selects the visualization code and decides whether a dialog DUT
                // is written.
                VisualUsageType usageType = Utilities.DeriveUsageType(MetaObject);
                
                // get the code for the visualization (POUs)
                STCodeGenerator stGen = new STCodeGenerator(_genLmmData.VisuFbDescription, structGen.CreatedComplexInputInstances, context, usageType);
                //get again a text model...
                string tmp = stGen.Generate(codeGenChecks, createdComplexInputInstances.ToArray(), usageType, codeTables);
		        
                sout = new StringWriter();
		        
                xmlret = new XmlTextWriter(sout);

                // The version comment comes first in the generated text.
                xmlret.WriteComment(CurrentLanguageModelVersion);

                CompatibilityInstantiation(appGuid, context, usageType, xmlret);

                xmlret.WriteRaw(tmp);
                xmlret.WriteRaw(stInputs);

                if (usageType == VisualUsageType.Dialog || usageType == VisualUsageType.Form)
                {
                    //only create Dut if there are parameters must match count above!
                    if (interfaceInfo != null && interfaceInfo.Variables.Length > 0)
                    {
                        TextualLanguageModelUtils.CreateDutForDialog(xmlret, _metaObject.Name, _genLmmData.DialogDutGuid, interfaceInfo);
                    }
                }
			}
			catch (Exception e)
			{
				string sErr = APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "VisucodegenerationError_Internal");
				sErr += "\n"+e.ToString();
                Common.AddVisualMessage(new VisualMessage(_metaObject.ObjectGuid, _metaObject.ProjectHandle, sErr, Severity.Error));
				// The error is reported and then rethrown, so callers still see the failure.
				throw;
			}
			finally
			{
				if (sout != null)
				{
					sout.Close();
				}

				if (xmlret != null)
				{
					xmlret.Close();
				}
			}
	        return sout.ToString();
	    }
        
        /// <summary>
        /// Writes registration code only for compilers older than V34 (LT_V34), only with an
        /// application guid, and only for top-level visualizations.
        /// </summary>
        private void CompatibilityInstantiation(Guid appGuid, CodeGenContext cgCon, VisualUsageType usageType, XmlWriter xmlret)
        {
            if (CompilerVersions.LT_V34)
            {
                if (appGuid != Guid.Empty && Utilities.IsTopLevelVisualization(this, usageType))
                {
                    VisuRegistrationObject visuRegObjInfo = new VisuRegistrationObject(_metaObject, usageType, appGuid);
                    VisuRegistrationCodeGeneration visuRegCodeGen = new VisuRegistrationCodeGeneration(_genLmmData.VisuRegisterDescription, _genLmmData.VisuRegisterGVL, visuRegObjInfo, MessageGuidPragma, false, cgCon.Identifiers, _lProfileCompatibilityId);
                    xmlret.WriteRaw(visuRegCodeGen.LanguageModelEntry);
                }
            }
        }


		/// <summary>
		/// Throws InvalidOperationException unless the parent is an application object; the catch
		/// asserts in debug builds and rethrows the original exception.
		/// </summary>
		private string ApplicationName
		{
			get
			{
				try
				{
                    if (_metaObject.ParentObjectGuid == Guid.Empty)
                    {
                        throw new InvalidOperationException("Property ApplicationName may only be called if the Objects is a Child of an ApplicationObject");
                    }
					IMetaObjectStub mostub = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, _metaObject.ParentObjectGuid);
					if (!typeof(IApplicationObject).IsAssignableFrom(mostub.ObjectType))
					{
						throw new InvalidOperationException("Property ApplicationName may only be called if the Objects is a Child of an ApplicationObject");
					}
					return mostub.Name;
				}
				catch (Exception e)
				{
				    e.ToString();
                    Debug.Assert(false, "Should not occur, Code calling this method has to be changed!");
					throw;
				}
			}

		}

		private string CurrentLanguageModelVersion
		{
			get
			{
                return LanguageModelVersionHelper.RecentVersionComment;
			}
		}

        /// <summary>
        /// The stub looked up first is the application's. The result is true only when that
        /// application has a parent that is not a PLC logic object. It is false without a meta
        /// object, an application or such a parent.
        /// </summary>
        private bool IsOldProjectStructure
        {
            get
            {
                if (_metaObject == null)
                {
                    return false;
                }
                Guid appGuid = ApplicationGuid;
                if (appGuid == Guid.Empty)
                {
                    return false;
                }

                IMetaObjectStub visuMos = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, appGuid);
                Debug.Assert(visuMos != null);

                if (visuMos.ParentObjectGuid == Guid.Empty)
                {
                    return false;
                }
                IMetaObjectStub appMos = APEnvironment.ObjectMgr.GetMetaObjectStub(visuMos.ProjectHandle, visuMos.ParentObjectGuid);
                Debug.Assert(appMos != null);
                if (typeof(IPlcLogicObject).IsAssignableFrom(appMos.ObjectType))
                {
                    return false;
                }
                return true;
            }
        }
        
        #endregion

        private void PrepareForLanguageModelVersion_0()
        {
            // Without a meta object the description is built as for a dialog.
            bool isDialogVisu = _metaObject == null || Utilities.IsDialogVisualization(_metaObject);
            _genLmmData.RecreateVisuFbDescription(PELTELOR.ElreVia.VisualObject.MajorLanguageModelVersion.Version_0, isDialogVisu);
        }

        private void PrepareForLanguageModelVersion_1()
        {
            bool isDialogVisu = _metaObject == null || Utilities.IsDialogVisualization(_metaObject);
            _genLmmData.RecreateVisuFbDescription(PELTELOR.ElreVia.VisualObject.MajorLanguageModelVersion.Version_1, isDialogVisu);
        }

        /// <summary>
        /// Hidden when the visual property marks the object Internal or the signature has the hide
        /// attribute; a meta object is required.
        /// </summary>
        public bool IsVisible(ISignature signature)
        {
            IVisualProperty3 visProp3 = _metaObject.GetProperty(GUID_VISUALPROPERTY) as IVisualProperty3;
            if (visProp3 != null && visProp3.Internal == true)
            {
                return false;
            }
            if (signature != null && signature.HasAttribute(CompileAttributes.ATTRIBUTE_HIDE))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Without a meta object the context is None with an empty guid and description.
        /// </summary>
        public RefactoringContextType GetRefactoringContext(out Guid signatureGuid, out string stDescription)
        {
            if (_metaObject != null)
            {
                signatureGuid = _metaObject.ObjectGuid;
                stDescription = _metaObject.Name;
                return RefactoringContextType.Visualization;
            }

            stDescription = string.Empty;
            signatureGuid = Guid.Empty;
            return RefactoringContextType.None;
        }

        #region IGraphicalPreviewProvider Members
        /// <summary>
        /// Renders offline from the meta object, scaled into the given rectangle.
        /// </summary>
        public void Paint(Graphics g, Rectangle rect)
        {
            var vizRenderer = APEnvironment.CreateOfflineVisualizationRenderer();
            vizRenderer.Initialize(this.MetaObject);
            vizRenderer.PaintScaled(g, rect);
        }
        #endregion


        #region Visu object conversion code

        /// <summary>
        /// Converts the legacy embedded language model string and its entries data using the
        /// registered language model converters.
        /// </summary>
        private class VisualObjectConversionManager
        {
            private VisualObject _vo;

            public VisualObjectConversionManager(VisualObject vo)
            {
                _vo = vo;
            }

            public void Convert()
            {
                ConvertLanguageModel();
            }

            /// <summary>
            /// Tracks the highest target version over every converter, including ones that do not
            /// apply. Entries data is cloned and prepared once, before the first converter that
            /// applies. After any conversion, the result is written as XML at that version and
            /// replaces the object's model string and entries data, and a message is posted.
            /// Failures in that step become ConversionFailedException.
            /// </summary>
            private void ConvertLanguageModel()
            {
                ConversionUtility conUtil = new ConversionUtility(_vo._stGeneratedLanguageModel);
                int prepVersion = 0;
                foreach (ILanguageModelConverter con in APEnvironment.LanguageModelConverters)
                {
                    prepVersion = Math.Max(con.VersionAfterConversion, prepVersion);
                    if (con.HaveToConvert(conUtil.LanguageModelVersion))
                    {
                        if (conUtil.ReadyForConversion == false)
                        {
                            Debug.Assert(_vo._genLmmData != null);
                            GeneratedLanguageModelEntriesData tmp = (GeneratedLanguageModelEntriesData)_vo._genLmmData.Clone();
                            conUtil.Prepare(tmp);
                        }
                        con.ConvertLanguageModel(conUtil);
                    }

                }
                if (conUtil.ConversionDone)
                {
                    try
                    {
                        _vo._stGeneratedLanguageModel = XmlUtils.GetXmlAsString(conUtil.WriteXml(prepVersion));
                        _vo._genLmmData = conUtil.LanguageModelEntries;
                        string msg = string.Format(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "VisualizationConversionDonePattern"), _vo._genLmmData.VisuFbDescription.FbName);
                        APEnvironment.MessageStorage.AddMessage(VisualObjectConversionMessageCategory.Singleton, new VisualObjectConversionDoneMessage(msg, APEnvironment.Engine.Projects.PrimaryProject.Handle, Guid.Empty));
                    }
                    catch (Exception e)
                    {
                        throw new ConversionFailedException("Problem during generation of languagemodel as xml", e);
                    }
                }
            }

            /// <summary>
            /// Initializing this static field creates the message watcher singleton along with the
            /// conversion manager's type.
            /// </summary>
            static VisualObjectConversionsMessageWatcher s_MessageWatcher = VisualObjectConversionsMessageWatcher.Singleton;
            class VisualObjectConversionsMessageWatcher
            {
                static VisualObjectConversionsMessageWatcher s_instance;

                /// <summary>
                /// A second instance throws; the first one subscribes to primary project switches
                /// and clears conversion messages on each switch.
                /// </summary>
                private VisualObjectConversionsMessageWatcher()
                {
                    if (s_instance != null)
                    {
                        throw new InvalidOperationException("Only one instance of VisualObjectConversionsMessageWatcher allowed");
                    }
                    APEnvironment.Engine.Projects.PrimaryProjectSwitched += OnPrimaryProjectSwitched;
                }

                void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
                {
                    APEnvironment.MessageStorage.ClearMessages(VisualObjectConversionMessageCategory.Singleton);
                }

                /// <summary>
                /// Creates the watcher on first access and returns the same instance afterwards.
                /// </summary>
                internal static VisualObjectConversionsMessageWatcher Singleton
                {
                    get
                    {
                        if (s_instance == null)
                        {
                            s_instance = new VisualObjectConversionsMessageWatcher();
                        }
                        return s_instance;
                    }
                }
            }
        }

        #endregion
    }
}
