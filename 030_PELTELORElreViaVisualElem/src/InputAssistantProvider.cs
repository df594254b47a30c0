using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.ActionObject;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.TrendRecordingObjects;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// InputAssistantCategory, which contains all local available trend variables.
    /// </summary>
    public class AvailableTrendVariableInputAssistantCategory : IInputAssistantCategory2
    {
        /// <summary>
        /// Replaced by the constructor argument, so this default is never what a created category
        /// shows.
        /// </summary>
        private string _stName = "Trendname";
        private string[] _arVariablesToUse;
        private bool _bForRemoteTrend = false;

        /// <summary>
        /// Creates a new AvailableTrendVariableInputAssistantCategory object
        /// </summary>
        /// <param name="stPacketname">The name of packet to create the category for</param>
        public AvailableTrendVariableInputAssistantCategory(string stPacketname)
        {
            // Local mode: items are read from the trend recordings of the requesting object's
            // application and matched by packet name.
            _stName = stPacketname;
        }

        /// <summary>
        /// Creates a new AvailableTrendVariableInputAssistantCategory object for the remote trend.
        /// </summary>
        /// <param name="stPacketname">The name of packet to create the category for</param>
        /// <param name="arVariablesToUse">array of trend variable names</param>
        public AvailableTrendVariableInputAssistantCategory(string stPacketname, string[] arVariablesToUse)
        {
            // Remote mode: the given names are listed as they are, and no project lookup takes
            // place.
            _stName = stPacketname;
            _arVariablesToUse = arVariablesToUse;
            // Makes CollectItems use only _arVariablesToUse; a null array then gives an empty
            // list, not a project search.
            _bForRemoteTrend = true;
        }

        /// <summary>
        /// true if EnableStructuredView should be enabled, false otherwise
        /// </summary>
        public bool EnableStructuredView
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The name of this category
        /// </summary>
        public string Name
        {
            get
            {
                return _stName;
            }
            set
            {
                _stName = value;
            }
        }

        /// <summary>
        /// Called by IECInputAssistant to get a list of items based on the given argtType.
        /// This method will always be called in addtion to GetItems().
        /// </summary>
        /// <param name="bStructuredView">if true, a structured view of the items should be returned</param>
        /// <param name="nProjectHandle">the handle of the requestor's project</param>
        /// <param name="objectGuid">the guid of the requestor</param>
        /// <returns>the items for this category</returns>
        public IInputAssistantItem[] GetItems(bool bStructuredView, System.Int32 nProjectHandle, System.Guid objectGuid)
        {
            return this.CollectItems(nProjectHandle, objectGuid);
        }

        /// <summary>
        /// true if the items should be sorted, false otherwise
        /// </summary>
        public bool Sorted
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a helper flag
        /// </summary>
        /// <param name="cfFlag">which flag</param>
        /// <returns>the flag</returns>
        public bool GetFlag(CategoryFlags cfFlag)
        {
            return false;
        }

        /// <summary>
        /// Always reports content, so the category is listed even when CollectItems would return
        /// nothing.
        /// </summary>
        public bool IsEmpty(int nProjectHandle, Guid objectGuid)
        {
            return false;
        }

        /// <summary>
        /// Sets a helper flag
        /// </summary>
        /// <param name="cfFlags">whicht flag</param>
        /// <param name="bSetTrue">the new value of this flag</param>
        public void SetFlag(CategoryFlags cfFlags, bool bSetTrue)
        {
        }

        /// <summary>
        /// Collect all items for a given category.
        /// </summary>
        /// <param name="nRequestingProjHandle">project handle of the project the get the context for</param>
        /// <param name="gdrequestingObj">guid pointing to the object the get the context for</param>
        /// <returns>the array of data items</returns>
        private TrendVarsInputAssistantItem[] CollectItems(Int32 nRequestingProjHandle, Guid gdrequestingObj)
        {
            System.Collections.ArrayList items = new System.Collections.ArrayList();

            // Without a requesting object there is no context to resolve, so the list is empty in
            // both modes.
            if (gdrequestingObj == Guid.Empty)
            {
                return new TrendVarsInputAssistantItem[] { };
            }
              
            if (_bForRemoteTrend)
            {
                // An empty array and a null array both give no items, but only null returns early.
                if (_arVariablesToUse != null)
                {
                    foreach (string stVariableName in _arVariablesToUse)
                    {
                        TrendVarsInputAssistantItem mento = new TrendVarsInputAssistantItem(stVariableName);
                        items.Add(mento);
                    }
                }
                else
                {
                    return new TrendVarsInputAssistantItem[] { };
                }
            }
            else
            {
                // Trend recordings belong to an application, so the requester is first mapped to
                // the application above it.
                Guid gdActiveApplication = Utilities.GetApplicationGuid(nRequestingProjHandle, gdrequestingObj);

                if (gdActiveApplication == Guid.Empty)
                {
                    return new TrendVarsInputAssistantItem[] { };
                }

                IMetaObjectStub[] mos = Utilities.FindApplicationObjectsByType(nRequestingProjHandle, typeof(ITrendRecordingManagerObject3), gdActiveApplication);

                foreach (IMetaObjectStub mo in mos)
                {
                    // Assumes every stub returned for this type still resolves to a trend
                    // recording manager; moo.Object cast with "as" is dereferenced without a null
                    // check.
                    IMetaObject moo = APEnvironment.ObjectMgr.GetObjectToRead(mo.ProjectHandle, mo.ObjectGuid);
                    ITrendRecordingManagerObject3 trendRecordingManager = moo.Object as ITrendRecordingManagerObject3;

                    foreach (ITrendRecordingObject2 recording in trendRecordingManager.TrendRecord)
                    {
                        // Packet names are compared case-sensitively, and only the first matching
                        // recording in each manager is used.
                        if (recording.Packet.PacketName == _stName)
                        {
                            foreach (ITraceMgrVariable variable in recording.Packet.Variables)
                            {
                                TrendVarsInputAssistantItem mento = new TrendVarsInputAssistantItem(variable.VariableName);
                                items.Add(mento);
                            }

                            // Stops at the first match within this manager only; other managers
                            // are still searched, so the same variable can appear more than once.
                            break;
                        }
                    }
                }
            }

            // Turns the untyped ArrayList into the typed array the interface returns; the order is
            // the collection order, and Sorted asks the caller to sort.
            TrendVarsInputAssistantItem[] realItems = new TrendVarsInputAssistantItem[items.Count];
            items.CopyTo(realItems);
            return realItems;
        }
    }

    /// <summary>
    /// A TrendVarsInputAssistantItem represents one item in an input assistant.
    /// </summary>
    public class TrendVarsInputAssistantItem : IInputAssistantItem2
    {
        private string _stName = string.Empty;

        /// <summary>
        /// Create a new TrendVarsInputAssistantItem object
        /// </summary>
        /// <param name="stVarName">row trend var containing as string</param>
        public TrendVarsInputAssistantItem(string stVarName)
        {
            _stName = stVarName;
        }
        
        public string HtmlDocumentation
        {
            get { return null; }
        }

        /// <summary>
        /// The icon associated with this item, or null
        /// </summary>
        public Icon Icon
        {
            get
            {
                // The icon is requested again on every read rather than cached.
                return APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.VisualElem.Resources.VarSmall.ico");
            }
        }

        /// <summary>
        /// The name of this item, not containing any unit
        /// </summary>
        public string Name
        {
            get
            {
                return _stName;
            }
        }

        /// <summary>
        /// The qualified name of this item, equals Name
        /// </summary>
        public string QualifiedName
        {
            get
            {
                return _stName;
            }
        }

        /// <summary>
        /// whether this item can be selected or not
        /// </summary>
        public bool Selectable
        {
            get { return true; }
        }

        /// <summary>
        /// The type of this data item;
        /// </summary>
        public string Type
        {
            get
            {
                return null;
            }
        }


        /// <summary>
        /// Returns the subitems of this item.
        /// </summary>
        /// <returns>Array of subitems</returns>
        public IInputAssistantItem[] GetItems()
        {
            return null;
        }

        bool IInputAssistantItem2.Selectable
        {
            set { }
        }

        public string Comment
        {
            get { return null; }
        }

        /// <summary>
        /// The first item added under a name is kept, so duplicate names never throw here.
        /// </summary>
        public void AddIntelliSenseItems(string stAccessPath, Dictionary<string, IInputAssistantItem> items)
        {
            if (!items.ContainsKey(this.Name))
                items.Add(this.Name, this);
        }
    }

    /// <summary>
    /// InputAssistantTextListEditor for inputassistant in text list editor
    /// </summary>
    public class InputAssistantTextListEditor : InputAssistantTextList
    {
        /// <summary>
        /// Non-null while the completion popup is open; that state decides whether a keystroke
        /// opens a new popup or narrows the open one.
        /// </summary>
        private PELTELOR.ElreVia.Controls.Controls.IntelliSenseView _intelliView;
        private Hashtable _htIntellisense;
        /// <summary>
        /// Prefix typed since the popup opened; it drives SetSelection in the open list.
        /// </summary>
        private string _stIntellisenseToken = string.Empty;
        /// <summary>
        /// Absolute character index of the token start in the text box, or -1 when no popup is
        /// active.
        /// </summary>
        private int _nStartIndex = -1;
        private int _intellisensePosition = -1;
        protected TextBox _textBox;
        private EventHandler _intelliSenseDone;

        public InputAssistantTextListEditor(TextBox textBox, int projectHandle, Guid objGuid) : base(projectHandle, objGuid)
        {
            this._textBox = textBox;
        }

        public TextBox TextBoxWorking
        {
            set
            {
                if (value != null)
                {
                    this._textBox = value;
                }
            }
            get
            {
                return this._textBox;
            }
        }

        public void RegisterIntelliSenseDoneEvent(EventHandler eventH)
        {
            this._intelliSenseDone += eventH;
        }

        /// <summary>
        /// Letters, digits, '_', space and backspace (8) build the completion token; any other
        /// character closes an open popup, committing only on '\n'.
        /// </summary>
        public void TextBoxCharacterHandler(char character)
        {
            if ((Char.IsLetterOrDigit(character) || character == '_' || character == ' ' || character == 8))
            {
                if (this._intelliView == null)
                {
                    Icon[] icons;
                    string[] texts, descriptions;
                    bool bIncludeKeywordsIfAppropriate;
                    // Caret position as an absolute index into the whole text, not into the
                    // current line.
                    int nEditorPosition = this._textBox.SelectionStart;
                    int lineStart = this._textBox.GetFirstCharIndexOfCurrentLine();
                    int lineNumber = this._textBox.GetLineFromCharIndex(nEditorPosition);

                    // lineStart is at most the caret, so a space opens the popup only when the
                    // caret is at the start of a line.
                    if (character == ' ' && (lineStart - nEditorPosition) != 0)
                    {
                        return;
                    }
                    // The candidate list does not depend on the token argument; it always covers
                    // every text-list entry.
                    this.TextIntellisenseCallbackHelper(this._stIntellisenseToken, out icons, out texts, out descriptions, out bIncludeKeywordsIfAppropriate, this._projectHandle, this._objGuid);
                    PELTELOR.ElreVia.Controls.Controls.IntelliSenseItem[] isits = new PELTELOR.ElreVia.Controls.Controls.IntelliSenseItem[icons.Length];

                    string[] lines = this._textBox.Lines;
                    // Any token from an earlier popup is dropped before it is rebuilt from the
                    // current line.
                    this._stIntellisenseToken = string.Empty;

                    if (lines.Length > lineNumber)
                    {
                        // FindToken works on an offset within the line, e.g. caret 25 with line
                        // start 20 gives offset 5.
                        this._stIntellisenseToken = this.FindToken(lines[lineNumber], (nEditorPosition - lineStart), out this._nStartIndex);
                    }
                    else
                    {
                        this._nStartIndex = 0;
                    }

                    // Converts the line-relative start back to an absolute text box index.
                    this._nStartIndex += lineStart;

                    // The typed character is not yet in the text box, so it is added to or removed
                    // from the token here by hand.
                    if (character == 8) // backspace
                    {
                        int nLength = this._stIntellisenseToken.Length;
                        if (nLength > 0)
                        {
                            this._stIntellisenseToken = this._stIntellisenseToken.Substring(0, nLength - 1);
                        }
                    }
                    else
                    {
                        this._stIntellisenseToken = this._stIntellisenseToken + character;
                    }
                    for (int i = 0; i < icons.Length; i++)
                    {
                        isits[i] = new PELTELOR.ElreVia.Controls.Controls.IntelliSenseItem(icons[i], texts[i], descriptions[i]);
                    }
                    // 800 is the upper limit for the popup width passed to OpenIntelliSense.
                    this.OpenIntelliSense(nEditorPosition, isits, 800);
                    // OpenIntelliSense clears _intelliView when showing fails, so this check keeps
                    // a failed open from throwing.
                    if (this._intelliView != null)
                    {
                        this._intelliView.SetSelection(this._stIntellisenseToken, false);
                    }
                }
                else
                {
                    // With a popup already open, only the token changes and the existing list
                    // narrows; no new lookup is made.
                    if (character == 8)
                    {
                        int nLength = this._stIntellisenseToken.Length;
                        if (nLength > 0)
                        {
                            this._stIntellisenseToken = this._stIntellisenseToken.Substring(0, nLength - 1);
                        }
                    }
                    else
                        this._stIntellisenseToken = this._stIntellisenseToken + character;

                    this._intelliView.SetSelection(this._stIntellisenseToken, false);
                }
            }
            else
            {
                if (this._intelliView != null)
                {
                    // Close(false) for a newline and Close(true) for every other character; the
                    // argument is passed to the view without further handling.
                    if (character == '\n')
                    {
                        this._intelliView.Close(false);
                    }
                    else
                    {
                        this._intelliView.Close(true);
                    }
                }
            }
        }

        private void TextIntellisenseCallbackHelper(string stAccessPath, out Icon[] icons, out string[] texts, out string[] descriptions, out bool bIncludeKeywordsIfAppropriate, int nProjectHandle, Guid gdObject)
        {
            bIncludeKeywordsIfAppropriate = false;
            icons = null;
            texts = null;
            descriptions = null;

            // The table is built once per editor, so text lists changed after the first keystroke
            // are not seen.
            FillIntellisense();

            int nCount = this._htIntellisense.Count;
            int i = 0;

            icons = new Icon[nCount];
            texts = new string[nCount];
            descriptions = new string[nCount];

            // Hashtable order is unspecified, so the list order can differ from the text-list
            // order.
            foreach (DictionaryEntry entry in this._htIntellisense)
            {
                texts[i] = (string)entry.Key;
                icons[i] = this._textListIcon;
                descriptions[i] = string.Empty;
                i++;
            }
        }

        /// <summary>
        /// Always returns false, even when the popup was shown; success is seen only through
        /// _intelliView being non-null.
        /// </summary>
        private bool OpenIntelliSense(int nPosition, PELTELOR.ElreVia.Controls.Controls.IntelliSenseItem[] isits, int nMaxWidth)
        {
            try
            {
                if (this._intelliView != null)
                {
                    // Only one popup at a time: an earlier one is closed before the new one
                    // replaces it.
                    this._intelliView.Close(true);
                }
                this._intelliView = new PELTELOR.ElreVia.Controls.Controls.IntelliSenseView();
                this._intellisensePosition = nPosition;
                this._intelliView.Initialize(this._textBox, isits);
                Point location = this._textBox.GetPositionFromCharIndex(nPosition);
                // Moves the popup 15 pixels below the caret so it does not cover the typed line.
                location.Y += 15;
                Point screenLocation = APEnvironment.Engine.Frame.ActiveView.Control.PointToScreen(new Point(0, 0));
                // The width is capped by the active view's left screen edge, e.g. a view at screen
                // x 300 gives 300 instead of 800.
                int nWidth = Math.Min(screenLocation.X, nMaxWidth);
                this._intelliView.Show(location, nWidth);
                // Subscribing after Show means a Done raised during Show is not received.
                this._intelliView.Done += new PELTELOR.ElreVia.Controls.Controls.IntelliSenseEventHandler(this.OnIntelliSenseDone);
            }
            catch
            {
                this._intelliView = null;
                this._intellisensePosition = -1;
            }
            return false;
        }

        /// <summary>
        /// Handles the IntelliSense done event.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">Arguments of the event.</param>
        private void OnIntelliSenseDone(object sender, PELTELOR.ElreVia.Controls.Controls.IntelliSenseEventArgs e)
        {
            try
            {
                if (this._intelliView == null)
                {
                    return;
                }
                // A new delegate instance still unsubscribes, because delegate removal compares
                // target and method.
                this._intelliView.Done -= new PELTELOR.ElreVia.Controls.Controls.IntelliSenseEventHandler(this.OnIntelliSenseDone);
                if (e.SelectedItem != null && !String.IsNullOrEmpty(e.SelectedItem.MainText))
                {
                    // A selection replaces the whole text box content, not just the token, and
                    // selects it.
                    this._textBox.Text = e.SelectedItem.MainText;
                    this._textBox.Select(0, e.SelectedItem.MainText.Length);
                }
                this._intelliView = null;
                this._intellisensePosition = -1;
                this._nStartIndex = -1;
            }
            catch (Exception)
            {
                this._intelliView = null;
                this._intellisensePosition = -1;
                this._nStartIndex = -1;
            }

            // Listeners are notified both after a selection and after a failure, since this runs
            // after the try/catch.
            if (this._intelliSenseDone != null)
            {
                this._intelliSenseDone(this, EventArgs.Empty);
            }
        }

        private void FillIntellisense()
        {
            if (this._htIntellisense != null)
            {
                return;
            }
            // The application is found once here and used to resolve namespace prefixes for text
            // lists from other projects.
            Guid gdActiveApplication = InputAssistantTextList.GetApplicationGuid(this._projectHandle, this._objGuid);
            this._htIntellisense = new Hashtable();
            // Called only for its side effect; the returned service is not used.
            APEnvironment.CreateInputAssistantService();

            Dictionary<string, string> namespacesTable = NamespacesCache.GetNamespacesTable(gdActiveApplication);
            IMetaObjectStub[] moses = APEnvironment.CreateTextList().GetAllTextLists(this._projectHandle, this._objGuid);

            Hashtable htFullNames = new Hashtable();
            foreach (IMetaObjectStub mos in moses)
            {
                IProject project = APEnvironment.Engine.Projects.GetProjectByHandle(mos.ProjectHandle);
                string stFullName = mos.Name;
                String ns = string.Empty;
                // Entries from a project with a namespace become "Ns.List.Id"; otherwise
                // "List.Id".
                if (namespacesTable.TryGetValue(project.Id, out ns))
                    stFullName = ns + "." + stFullName;

                // htFullNames is never filled here, so this check never skips a list; duplicates
                // are removed only by the key check further down.
                if (!htFullNames.ContainsKey(stFullName))
                {
                    IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
                    if (mo.Object is PELTELOR.ElreVia.TextList.ITextListObject)
                    {
                        int i;
                        PELTELOR.ElreVia.TextList.ITextListObject mento = (mo.Object as PELTELOR.ElreVia.TextList.ITextListObject);

                        for (i = 0; i < mento.Count; ++i)
                        {
                            PELTELOR.ElreVia.TextList.ITextListRow row = mento.GetTextListRowAt(i);

                            if (!String.IsNullOrEmpty(row.ID))
                            {
                                string stTextID = row.ID;
                                string stIntellisenseKey = stFullName + "." + stTextID;
                                // The first entry for a key wins; later duplicate IDs are skipped,
                                // which keeps Add from throwing.
                                if (!String.IsNullOrEmpty(stTextID) && (!this._htIntellisense.ContainsKey(stIntellisenseKey)))
                                {
                                    this._htIntellisense.Add(stIntellisenseKey, null);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the space-separated word whose span contains nIndex, counting its end as inside;
        /// for "ab cd" with nIndex 4 it returns "cd" with start 3.
        /// </summary>
        private string FindToken(string stLine, int nIndex, out int nStartIndex)
        {
            int nCurrentBegin = 0;
            int nCurrentEnd = 0;
            for (int i = 0; i < stLine.Length; i++)
            {
                if (stLine[i] == ' ')
                {
                    nStartIndex = nCurrentBegin;
                    // The caret right after a word, before the space, still belongs to that word.
                    if (nCurrentBegin <= nIndex && (nCurrentEnd + nCurrentBegin) >= nIndex)
                    {
                        return stLine.Substring(nCurrentBegin, nCurrentEnd);
                    }
                    else
                    {
                        nCurrentBegin = i + 1;
                        nCurrentEnd = 0;
                    }

                }
                else
                    nCurrentEnd++;
            }
            // Handles the last word, which has no space after it.
            nStartIndex = nCurrentBegin;
            if (nCurrentBegin <= nIndex && (nCurrentEnd + nCurrentBegin) >= nIndex)
            {
                return stLine.Substring(nCurrentBegin, nCurrentEnd);
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Input assistant target for text lists
    /// </summary>
    public class InputAssistantTextList : IInputAssistantTarget
    {
        /// <summary>
        /// Guid of the object
        /// </summary>
        protected Guid _objGuid;

        /// <summary>
        /// Handle of the project
        /// </summary>
        protected int _projectHandle;

        /// <summary>
        /// Icon to be used by the input assistant
        /// </summary>
        protected Icon _textListIcon;

        /// <summary>
        /// Array with the input assistant categories.
        /// </summary>
        protected IInputAssistantCategory[] _inputAssistantCategory = new IInputAssistantCategory[1];

        /// <summary>
        /// Constructor
        /// </summary>
        public InputAssistantTextList()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <param name="objGuid"></param>
        public InputAssistantTextList(int projectHandle, Guid objGuid)
        {
            this._projectHandle = projectHandle;
            this._objGuid = objGuid;
            this._textListIcon = APEnvironment.Engine.ResourceManager.GetIcon(this.GetType(), "PELTELOR.ElreVia.VisualElem.Resources.TextListSmall.ico");
        }

        /// <summary>
        /// Method to open the input assistant. Checks whether it applies and returns selection.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public string OpenInputAssistantDialog(IWin32Window owner)
        {
            // Computed before the primary-project check because the namespace lookup needs it.
            Guid gdActiveApplication = InputAssistantTextList.GetApplicationGuid(this._projectHandle, this._objGuid);

            // Without a primary project no dialog is shown and the caller receives null.
            if (APEnvironment.Engine.Projects.PrimaryProject == null)
            {
                return null;
            }

            IInputAssistantService ias = APEnvironment.CreateInputAssistantService();
            List<IInputAssistantCategory> input_assistant_categories = new List<IInputAssistantCategory>();
            IInputAssistantCategory[] iaArray = null;
            Dictionary<string, string> namespacesTable = NamespacesCache.GetNamespacesTable(gdActiveApplication);
            IMetaObjectStub[] moses = APEnvironment.CreateTextList().GetAllTextLists(this._projectHandle, this._objGuid);

            Hashtable htFullNames = new Hashtable();
            foreach (IMetaObjectStub mos in moses)
            {
                IProject project = APEnvironment.Engine.Projects.GetProjectByHandle(mos.ProjectHandle);
                string stFullName = mos.Name;
                String ns = string.Empty;
                if (namespacesTable.TryGetValue(project.Id, out ns))
                    stFullName = ns + "." + stFullName;

                // Two lists with the same qualified name give only one category; the first one
                // found is used.
                if (!htFullNames.ContainsKey(stFullName))
                {
                    input_assistant_categories.Add(new AvailableTextListsInputAssistantCategory(mos.ProjectHandle, mos.ObjectGuid, stFullName));
                    htFullNames.Add(stFullName, string.Empty);
                }
            }
            iaArray = input_assistant_categories.ToArray();
            // Returns whatever text the input-assistant service gives back from its dialog.
            return ias.Invoke(iaArray, null, null, null, null, null, this._projectHandle, this._objGuid, owner);
        }

        #region IInputAssistantTarget Members

        /// <summary>
        /// Returns a formatter for the arguments of an action call.
        /// </summary>
        public IInputAssistantArgumentsFormatter ActionArgumentsFormatter
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a formatter for the arguments of a function call.
        /// </summary>
        public IInputAssistantArgumentsFormatter FunctionArgumentsFormatter
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a formatter for the arguments of a function block call.
        /// </summary>
        public IInputAssistantArgumentsFormatter FunctionBlockArgumentsFormatter
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns whether the InputAssistant is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns a formatter for the arguments of a method call.
        /// </summary>
        public IInputAssistantArgumentsFormatter MethodArgumentsFormatter
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a formatter for the arguments of a program call.
        /// </summary>
        public IInputAssistantArgumentsFormatter ProgramArgumentsFormatter
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the input assistant categories.
        /// </summary>
        /// <returns></returns>
        public IInputAssistantCategory[] GetInputAssistantCategories()
        {
            // A one-element array whose slot is never filled here, so the caller receives a single
            // null.
            return this._inputAssistantCategory;
        }

        /// <summary>
        /// Called by the InputAssistant activator after the dialog has been completed.
        /// </summary>
        /// <param name="stText">the text of the accepted item</param>
        public void InputAssistantCompleted(string stText)
        {
        }

        #endregion


        /// <summary>
        /// Gets Guid of the application
        /// </summary>
        /// <param name="nProjectHandle">project handle</param>
        /// <param name="objectGuid">guid of the object</param>
        /// <returns>guid of the application</returns>
        protected static System.Guid GetApplicationGuid(int nProjectHandle, System.Guid objectGuid)
        {
            // A negative handle or an empty guid cannot be resolved, so the empty guid means no
            // application.
            if ((nProjectHandle < 0) || (objectGuid == System.Guid.Empty))
            {
                return System.Guid.Empty;
            }

            IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid);

            // Walks up the parent chain until an application object or the root is reached.
            while (mos != null)
            {
                if (typeof(PELTELOR.ElreVia.ApplicationObject.IApplicationObject).IsAssignableFrom(mos.ObjectType))
                {
                    return mos.ObjectGuid;
                }

                if (mos.ParentObjectGuid == System.Guid.Empty)
                {
                    break;
                }

                mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, mos.ParentObjectGuid);
            }

            // no application found
            return System.Guid.Empty;
        }
    }

    /// <summary>
    /// InputAssistantCategory, which contains all available Textlists in all open projects.
    /// </summary>
    public class AvailableTextListsInputAssistantCategory : IInputAssistantCategory, IInputAssistantTextListCategory
    {
        private System.Guid _gdObject;
        private Int32 _nProjectHandle;
        private string _stName = string.Empty;

        /// <summary>
        /// creates a new AvailableTextListsInputAssistantCategory object
        /// </summary>
        /// <param name="nProjectHandle">the project of the textlist</param>
        /// <param name="objectGuid">the guid pointing to the textlist</param>
        /// <param name="stCompletePath">the complet qalified path of the textlist</param>
        public AvailableTextListsInputAssistantCategory(int nProjectHandle, System.Guid objectGuid, string stCompletePath)
        {
            _stName = stCompletePath;
            _nProjectHandle = nProjectHandle;
            _gdObject = objectGuid;
        }

        /// <summary>
        /// collect all items for this category.
        /// </summary>
        /// <returns>the array of data items</returns>
        public TextListInputAssistantItem[] CollectItems()
        {
            return this.CollectItems(this._nProjectHandle, this._gdObject);
        }

        #region IInputAssistantCategory Members
        /// <summary>
        /// Called by IECInputAssistant to get a list of items based on the given argRequest.
        /// This method will always be called in addtion to GetItems().
        /// </summary>
        /// <param name="bStructuredView">if true, a structured view of the items should be returned</param>
        /// <param name="nProjectHandle">the handle of the requestor's project</param>
        /// <param name="objectGuid">the guid of the requestor</param>
        /// <returns>the items for this category</returns>
        public IInputAssistantItem[] GetItems(bool bStructuredView, System.Int32 nProjectHandle, System.Guid objectGuid)
        {
            // The request context is ignored; the items always come from the text list given at
            // construction.
            return this.CollectItems(this._nProjectHandle, this._gdObject);
        }


        public string Name
        {
            get { return this._stName; }
            set { this._stName = value; }
        }

        public bool EnableStructuredView
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Collects all text list items of the given text list object.
        /// </summary>
        /// <param name="nRequestingProjHandle">the project of the textlist</param>
        /// <param name="gdrequestingObj">the guid of the textlist</param>
        /// <returns>the array of data items</returns>
        private TextListInputAssistantItem[] CollectItems(System.Int32 nRequestingProjHandle, System.Guid gdrequestingObj)
        {
            // The result is null, not empty, when the object is not a text list.
            IMetaObject requestingMo = APEnvironment.ObjectMgr.GetObjectToRead(nRequestingProjHandle, gdrequestingObj);
            TextListInputAssistantItem[] texts = null;

            if (requestingMo.Object is PELTELOR.ElreVia.TextList.ITextListObject)
            {
                int i;
                PELTELOR.ElreVia.TextList.ITextListObject mento = (requestingMo.Object as PELTELOR.ElreVia.TextList.ITextListObject);
                List<TextListInputAssistantItem> foundItems = new List<TextListInputAssistantItem>();

                for (i = 0; i < mento.Count; ++i)
                {
                    PELTELOR.ElreVia.TextList.ITextListRow row = mento.GetTextListRowAt(i);

                    // Rows without an ID cannot be referenced, so they are skipped.
                    if (!String.IsNullOrEmpty(row.ID))
                    {
                        // Name and QualifiedName show the row's default text, while Origin keeps
                        // the row ID.
                        foundItems.Add(new TextListInputAssistantItem(row.Default, row.ID));
                    }
                }
                texts = foundItems.ToArray();
            }
            return texts;
        }
    }

    /// <summary>
    /// A TextListInputAssistantItem represents one item in an input assistant.
    /// </summary>
    public class TextListInputAssistantItem : PELTELOR.ElreVia.InputAssistant.IInputAssistantItem6
    {
        String _stQualifiedName = string.Empty;
        private string _stOrigin = string.Empty;

        /// <summary>
        /// creates a new TextListInputAssistantItem
        /// </summary>
        /// <param name="text">the qualified name of the textlist item</param>
        /// <param name="ID">the ID of the textlist item</param>
        public TextListInputAssistantItem(string text, string ID)
        {
            _stQualifiedName = text;
            _stOrigin = ID;
        }

        public bool Selectable
        {
            get { return true; }
        }
            
        public string HtmlDocumentation
        {
            get { return null; }
        }

        public IInputAssistantItem[] GetItems()
        {
            return new IInputAssistantItem[] { };
        }

        public string QualifiedName
        {
            get { return _stQualifiedName; }
        }

        public string Name
        {
            get { return _stQualifiedName; }
        }

        public string Type
        {
            get { return null; }
        }

        public Icon Icon
        {
            get { return null; }
        }

        public Image Image
        {
            get { return null; }
        }

        public bool GetFlag(ItemFlags itemFlag)
        {
            return false;
        }

        public string GVLPrefix
        {
            get { return string.Empty; }
        }

        public IDirectVariable Address
        {
            get { return null; }
        }

        public IPreCompileContext PreCompileContext
        {
            get { return null; }
        }

        public string Namespace
        {
            get { return null; }
        }

        public string Origin
        {
            get { return _stOrigin; }
        }

        bool IInputAssistantItem2.Selectable
        {
            set { }
        }

        public string Comment
        {
            get { return string.Empty; }
        }

        public void AddIntelliSenseItems(string stAccessPath, System.Collections.Generic.Dictionary<string, IInputAssistantItem> items)
        {
            // The first item per name is kept; the indexer store cannot throw, since the key is
            // known to be absent.
            if (!items.ContainsKey(this.Name))
            {
                items[this.Name] = (IInputAssistantItem)this;
            }
        }
    }
}
