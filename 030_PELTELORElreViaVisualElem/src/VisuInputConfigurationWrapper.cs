/*
 * Supplies the property-view support for configuring the input events of a visual element, plus
 * shared project and version helpers. InputEventHelper.AddPropertyViewNodes builds one read-only
 * item per event. Each item carries an InputEditorData and the wrapper's Guid, and has one child
 * node per configured action. Editing such an item goes through
 * TreeTableViewInputConfigurationWrapper. BeginEdit shows the input configuration dialog modally
 * and returns an invisible Label whose Tag holds a NodeData; AcceptEdit then reads that Tag and
 * writes the chosen actions back into the InputEditorData. InputEventHelper decides once, in
 * static flags shared by all instances, which implementation CreateInstance returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Linq;

using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.Core;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;
// 032's, which this part's code shares (one assembly).
using CompilerVersions = PELTELOR.ElreVia.VisualObject.CompilerVersions;
using CommonAttributes = PELTELOR.ElreVia.VisualObject.CodeGeneration.CommonAttributes;
using Guids = PELTELOR.ElreVia.VisualObject.Guids;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// The static Guid property reads this attribute by reflection, and InputEventHelper assigns
    /// that Guid as EditorGuid on every event item, so the attribute must stay on this class.
    /// </summary>
    [TypeGuid("{6DB5B030-A186-47F5-966C-AF8CDE1ADDFD}")]
    public class TreeTableViewInputConfigurationWrapper : IPropertyViewEditor3
    {
        /// <summary>
        /// The whole edit happens inside this call while the dialog is open. The returned control
        /// is only a carrier for the result, and AcceptEdit later unpacks it.
        /// </summary>
        public System.Windows.Forms.Control BeginEdit(IPropertyViewNodeDescription nodeDescription, int nColumnIndex, char cImmediate, ref bool bEditComplete)
        {
            if (nodeDescription == null)
                throw new ArgumentNullException("nodeDescription");

            try
            {
                // Any value that is not an InputEditorData, including null, yields null here and
                // is turned into the exception below, which the catch block reports.
                InputEditorData inpeddata = GetInputEditorData(nodeDescription.Value, nColumnIndex);

                if (inpeddata == null)
                    throw new System.InvalidOperationException("Wrong/Invalid data for visuinputconfiguration");

                InputConfigurationEditor inpconfEdit = new InputConfigurationEditor();
                inpconfEdit.ElementToConfigure = inpeddata.elem;
                inpconfEdit.InputActions = APEnvironment.CreateInputActionFactories().ToArray();
                inpconfEdit.ConfigurationEvent = inpeddata.configurationEvent;
                // The dialog gets clones made through ICloneable.Clone rather than the stored
                // array, so the stored actions are replaced only in AcceptEdit and only when the
                // dialog ended with OK.
                inpconfEdit.ConfiguredInputActions = inpeddata.SelectedActionsCloned;
                inpconfEdit.AddOtherConfiguredInputs(inpeddata.elem, inpeddata.configurationEvent);
                bool bOk = inpconfEdit.ShowDialog(APEnvironment.FrameForm) == DialogResult.OK;
                // This is set whether the dialog ended with OK or not; a cancel is carried by the
                // bOk flag inside the NodeData instead.
                bEditComplete = true;

                // The zero size keeps the label invisible. Its Tag records the node, the column,
                // the editor's action list after the dialog and the OK flag for AcceptEdit.
                return new System.Windows.Forms.Label()
                {
                    Size = new Size(0, 0),
                    Tag = new NodeData(new NodeDescriptionIndexData(nodeDescription, nColumnIndex), inpconfEdit.ConfiguredInputActions, bOk)
                };
            }
            catch (Exception ex)
            {
                // Every failure in the block above, including the invalid data case and a
                // non-cloneable action, ends here; the error is shown and no editor control is
                // returned.
                APEnvironment.MessageService.Error(ex.Message, "VisualElem_InputConfigBeginEdit_Error");
                return null;
            }
        }

        /// <summary>
        /// This returns null when the control's Tag is not a NodeData or the node value is not an
        /// InputEditorData. Otherwise it returns the node's own InputEditorData, with its actions
        /// replaced only if the dialog ended with OK, and unchanged after a cancel.
        /// </summary>
        public object AcceptEdit(IPropertyViewNodeDescription nodeDescription, System.Windows.Forms.Control control)
        {
            NodeData nd = control.Tag as NodeData;

            if(nd == null)
                return null;

            // The column index comes from the NodeData stored by BeginEdit, since this method
            // receives no column of its own.
            InputEditorData inpeddata = GetInputEditorData(nodeDescription.Value, nd.celldata.ColumnIndex);

            if (inpeddata == null)
                return null;

            if (nd.bOk)
            {
                IInputAction[] selection = nd.selection;
                inpeddata.selectedActions = selection;
            }

            return inpeddata;
        }

        public bool OneClickEdit(IPropertyViewNodeDescription nodeDescription, int nColumnIndex)
        {
            return true;
        }

        /// <summary>
        /// nColumnIndex plays no part; the result depends only on whether value is an
        /// InputEditorData.
        /// </summary>
        private InputEditorData GetInputEditorData(object value, int nColumnIndex)
        {
          return value as InputEditorData;
        }

        /// <summary>
        /// This reads the TypeGuidAttribute of the declaring type on every access. Index 0 relies
        /// on the attribute being present on the class.
        /// </summary>
        public static Guid Guid
        {
            get
            {
                object[] customAttributes = MethodBase.GetCurrentMethod().DeclaringType.GetCustomAttributes(typeof(TypeGuidAttribute), false);
                return ((TypeGuidAttribute)customAttributes[0]).Guid;
            }
        }

        #region IPropertyViewEditor3 Member
        /// <summary>
        /// The members in this region give the editor no button, no editable text and no position
        /// offset. The only visible text is Strings.Configure, and -1 is returned as the offset.
        /// </summary>
        public System.Windows.Forms.Control PerformButtonClick(IWin32Window owner, System.Windows.Forms.Control control)
        {
            return null;
        }

        public bool IsTextEditable(System.Windows.Forms.Control control)
        {
            return false;
        }

        public string ConvertToString(System.Windows.Forms.Control control)
        {
            return Strings.Configure;
        }

        public void ConvertFromString(string stText, System.Windows.Forms.Control control)
        {
        }

        public void SetPositionOffset(long lPositionOffset, System.Windows.Forms.Control control)
        {
        }

        public long GetPositionOffset(System.Windows.Forms.Control control)
        {
            return -1;
        }
        #endregion
    }

    /// <summary>
    /// This is the DataObject of each event item built by AddPropertyViewNodes. It holds the
    /// element, the event name and the actions currently configured for that event; selectedActions
    /// starts as an empty array until the helper fills it.
    /// </summary>
    class InputEditorData
    {
        public IVisualElem elem;
        public IInputAction[] selectedActions = new IInputAction[0];
        public string configurationEvent;

        // - CDS-49341: Clone the selected actions if needed.
        internal IInputAction[] SelectedActionsCloned
        {
            // Returns null only when selectedActions is null. Otherwise it builds a new array of
            // the same length with every element cloned, so every action must implement ICloneable
            // or the cast throws InvalidCastException.
            get
            {
                // is selectedActions really null?
                if (null == selectedActions)
                    return null;

                IInputAction[] cloned = new IInputAction[selectedActions.Length];
                for (int i = 0; i < selectedActions.Length; i++)
                    cloned[i] = (IInputAction)((ICloneable)selectedActions[i]).Clone();

                return cloned;
            }
        }

        /// <summary>
        /// This returns the same Strings.Configure text as the wrapper's ConvertToString, so the
        /// data object and the editor read alike as text.
        /// </summary>
        public override string ToString()
        {
            return Strings.Configure;
        }
    }

    /// <summary>
    /// Holds an immutable pair of node description and column, so that AcceptEdit can recover the
    /// column that BeginEdit was called for.
    /// </summary>
    public class NodeDescriptionIndexData
    {
        private IPropertyViewNodeDescription _nodeDescription;
        private int _nColumnIndex;

        public NodeDescriptionIndexData(IPropertyViewNodeDescription nodeDescription, int nColumnIndex)
        {
            _nodeDescription = nodeDescription;
            _nColumnIndex = nColumnIndex;
        }

        public IPropertyViewNodeDescription NodeDescription
        {
            get { return _nodeDescription; }
        }

        public int ColumnIndex
        {
            get { return _nColumnIndex; }
        }
    }

    /// <summary>
    /// Carried in the Tag of the Label returned by BeginEdit. selection is the editor's
    /// ConfiguredInputActions after the dialog closed, and bOk tells whether the dialog returned
    /// OK.
    /// </summary>
    class NodeData
    {
        public bool bOk;
        public NodeDescriptionIndexData celldata;
        public IInputAction[] selection;

        public NodeData(NodeDescriptionIndexData cd, IInputAction[] sel, bool bWasOk)
        {
            celldata = cd;
            selection = sel;
            bOk = bWasOk;
        }
    }

    /// <summary>
    /// Every getter asks the resource manager again on each access, by full resource name; nothing
    /// is cached in this class.
    /// </summary>
    static class InputIcons
    {
        public static Icon InputBoxSmallIcon
        {
            get { return APEnvironment.Engine.ResourceManager.GetIcon(typeof(InputIcons), "PELTELOR.ElreVia.VisualElem.Resources.VarInputSmall.ico"); }
        }

        public static Icon VarSmallIcon
        {
            get { return APEnvironment.Engine.ResourceManager.GetIcon(typeof(InputIcons), "PELTELOR.ElreVia.VisualElem.Resources.VarSmall.ico"); }
        }

        public static Icon VarInOutSmallIcon
        {
            get { return APEnvironment.Engine.ResourceManager.GetIcon(typeof(InputIcons), "PELTELOR.ElreVia.VisualElem.Resources.VarInOutSmall.ico"); }
        }

        public static Icon VarOutputSmallIcon
        {
            get { return APEnvironment.Engine.ResourceManager.GetIcon(typeof(InputIcons), "PELTELOR.ElreVia.VisualElem.Resources.VarOutputSmall.ico"); }
        }
    }

    /// <summary>
    /// Holds an immutable pair of a text ID path and a text path, set once through the internal
    /// constructor.
    /// </summary>
    class LocalizableTextPaths : ILocalizableTextPaths
    {
        private string _stTextIDPath;
        private string _stTextPath;

        internal LocalizableTextPaths(string stTextIDPath, string stTextPath)
        {
            _stTextIDPath = stTextIDPath;
            _stTextPath = stTextPath;
        }

        public string TextIDPath
        {
            get { return _stTextIDPath; }
        }

        public string TextPath
        {
            get { return _stTextPath; }
        }
    }


    /// <summary>
    /// Hands every guid to APEnvironment.CreatePropertyViewEditor. Event items pair this factory
    /// with the wrapper's Guid.
    /// </summary>
    public class GenericEditorFactory : IPropertyViewEditorFactory
    {
        #region IPropertyViewEditorFactory Member

        public IPropertyViewEditor CreatePropertyViewEditor(System.Guid guid)
        {
            return APEnvironment.CreatePropertyViewEditor(guid);
        }

        #endregion
    }

    /// <summary>
    /// Holds an immutable event name, category string and description. Categories and description
    /// may be null; AddPropertyViewNodes then substitutes defaults.
    /// </summary>
    class InputEventInfo
    {
        string _name;
        string _categories;
        string _desc;
    
        internal InputEventInfo(string name, string categories, string desc)
        {
            _name = name;
            _categories = categories;
            _desc = desc;
        }

        internal string Name
        {
            get { return _name; }
        }

        internal string Categories
        {
            get { return _categories; }
        }

        internal string Description
        {
            get { return _desc; }
        }
    }


    /// <summary>
    /// Subclasses supply AvailableEvents and MethodFromEvent. GetActionsByEvent uses
    /// MethodFromEvent to match configured events by method name when the event names differ.
    /// </summary>
    abstract class InputEventHelper
    {
        /// <summary>
        /// These flags are static, so the choice is made once for all instances and is not repeated
        /// later, even if the installed elements change.
        /// </summary>
        private static bool _bVersionDecided = false;
        private static bool _bUseNewVersion = false;
        private GenericVisualElem _elem;

        /// <summary>
        /// The version is decided lazily on the first call. When it is true the nested
        /// InputEventHelperImpl is returned, otherwise Obsolete.InputEventHelper.
        /// </summary>
        public static InputEventHelper CreateInstance(GenericVisualElem usingElem)
        {
            if (!_bVersionDecided)
                DecideVersion();
            if (_bUseNewVersion)
                return new InputEventHelperImpl(usingElem);
            else
                return new Obsolete.InputEventHelper(usingElem);
        }

        /// <summary>
        /// For each event this appends one read-only item node under nodeRoot, then one child node
        /// per configured action. htObj2PropertyViewNode is keyed by event name for event nodes and
        /// by the action object for action nodes, while htPropertyViewItem2TypeNodeId is keyed by
        /// item.
        /// </summary>
        public void AddPropertyViewNodes(
            IPropertyViewNode nodeRoot,
            IEnumerable<InputEventInfo> events,
            Hashtable htObj2PropertyViewNode,
            Hashtable htPropertyViewItem2TypeNodeId)
        {
            if (htObj2PropertyViewNode == null)
                throw new ArgumentNullException("htObj2PropertyViewNode");

            if (nodeRoot == null)
                throw new ArgumentNullException("nodeRoot");

            if (events == null)
                throw new ArgumentNullException("events");

            // Only events that have at least one action advance this index. Example: with events A
            // (2 actions), B (none) and C (1 action), A's actions get event index 0 with action
            // indices 0 and 1, and C's action gets event index 1 with action index 0.
            int iInputEventIndex = 0;
            foreach (InputEventInfo evInfo in events)
            {
                IPropertyViewNodeItemFactory pvnFactory = APEnvironment.CreatePropertyViewNodeItemFactory();

                IPropertyViewNode pvnActionNode = pvnFactory.CreatePropertyViewNode();
                System.Diagnostics.Debug.Assert(pvnActionNode != null);
                // is test only for backward compatibility, there are no projects available...
                if (pvnActionNode is IPropertyViewNode3)
                    ((IPropertyViewNode3)pvnActionNode).SetId(evInfo.Name);

                IPropertyViewItem pvnActionItem = pvnFactory.CreatePropertyViewItem();
                pvnActionItem.Name = evInfo.Name;
                pvnActionItem.Access = PropertyViewAccess.Readonly;

                //when categories are empty use "Input|Standard" as default
                if (evInfo.Categories != null)
                    pvnActionItem.Category = evInfo.Categories;
                else
                    pvnActionItem.Category = "Input|Standard";
                pvnActionItem.Description = evInfo.Description != null ? evInfo.Description : string.Empty;

                // Pairing the wrapper's Guid with GenericEditorFactory is what routes editing of
                // this item to TreeTableViewInputConfigurationWrapper.BeginEdit.
                pvnActionItem.EditorGuid = TreeTableViewInputConfigurationWrapper.Guid;
                pvnActionItem.EditorFactory = new GenericEditorFactory();
                InputEditorData inputEditorData = new InputEditorData();
                inputEditorData.elem = (IVisualElem)_elem;
                inputEditorData.configurationEvent = evInfo.Name;
                // This must run before the category check below, which reads the array it assigns.
                inputEditorData.selectedActions = GetActionsByEvent(evInfo.Name);
                pvnActionItem.DataObject = inputEditorData;

                pvnActionItem.Tag = PropertyViewItemTag.InputData;

                // Events that already have actions get ConfiguredInputActionsCategory, overriding
                // the category set above. Their action children copy this category too, because
                // AddPropertyViewNode reads nodeRoot.Item.Category.
                if (inputEditorData.selectedActions.Length > 0)
                    pvnActionItem.Category = CategoryUtils.ConfiguredInputActionsCategory;

                // The item must be attached before the action loop, since AddPropertyViewNode
                // reads the parent's Item.Category.
                pvnActionNode.Item = pvnActionItem;

                if (pvnActionNode is ElreVia.Core.IGenericInterfaceExtensionProvider)
                    if (((ElreVia.Core.IGenericInterfaceExtensionProvider)pvnActionNode).IsFunctionAvailable("SetId"))
                    {
                        // The parameter is an XML document of the form Input/Value whose text is
                        // the event name. It is passed to the node's SetId extension function only
                        // when the node reports that function as available.
                        XmlDocument param = new XmlDocument();
                        param.AppendChild(param.CreateElement("Input"));
                        param.DocumentElement.AppendChild(param.CreateElement("Value"));
                        param.DocumentElement["Value"].InnerText = pvnActionItem.Name;
                        ((ElreVia.Core.IGenericInterfaceExtensionProvider)pvnActionNode).CallFunction("SetId", param);
                    }

                nodeRoot.AppendChild(pvnActionNode);
                // ParentNode is set explicitly after AppendChild, and AddPropertyViewNode does the
                // same for action nodes.
                pvnActionNode.ParentNode = nodeRoot;
                htObj2PropertyViewNode[evInfo.Name] = pvnActionNode;
                htPropertyViewItem2TypeNodeId[pvnActionNode.Item] = pvnActionNode;

                // add each input action
                int iIAIndex = 0;
                // This becomes true only if the loop below runs at least once, which is what ties
                // the event index to events that have actions.
                bool bIncreaseEventInputIndex = false;
                foreach (IInputAction action in inputEditorData.selectedActions)
                {
                    // Each action's data records the action, the element, the element's project
                    // handle, the event index and the action's position within the event.
                    InputActionData data = new InputActionData(action,
                        (IVisualElem)_elem, _elem.ProjectHandleFromEditorContext, iInputEventIndex, iIAIndex);
                    AddPropertyViewNode(pvnActionNode, action, htObj2PropertyViewNode, htPropertyViewItem2TypeNodeId, data);
                    iIAIndex++;
                    bIncreaseEventInputIndex = true;
                }

                if (bIncreaseEventInputIndex)
                    iInputEventIndex++;
            }
        }

        /// <summary>
        /// The constructor is protected, so instances come only through CreateInstance; a null
        /// element throws ArgumentNullException.
        /// </summary>
        protected InputEventHelper(GenericVisualElem elem)
        {
            if (elem == null)
                throw new ArgumentNullException("elem");

            _elem = elem;
        }

        /// <summary>
        /// The flag is marked decided before the scan, so with no installed elements the result
        /// stays false. The new version is chosen as soon as any installed element implements
        /// IVisualElementIdentification2 with non-null AvailableInputEvents.
        /// </summary>
        static void DecideVersion()
        {
            _bUseNewVersion = false;
            _bVersionDecided = true;
            foreach (IVisualElementIdentification id in APEnvironment.VisualElementRepository.AllInstalledElements)
            {
                if (id is IVisualElementIdentification2)
                    if (((IVisualElementIdentification2)id).AvailableInputEvents != null)
                    {
                        _bUseNewVersion = true;
                        return;
                    }
            }
        }

        /// <summary>
        /// Events come from the repository entry for the element's type name and are keyed
        /// case-insensitively by event name.
        /// </summary>
        class InputEventHelperImpl : InputEventHelper
        {
            Dictionary<string, IAvailableInputEvent> _events = new Dictionary<string, IAvailableInputEvent>(StringComparer.OrdinalIgnoreCase);

            internal InputEventHelperImpl(GenericVisualElem elem)
                : base(elem)
            {
                // The direct cast throws InvalidCastException when the entry found does not
                // implement IVisualElementIdentification2; a null result leaves the event table
                // empty.
                IVisualElementIdentification2 viseleId = (IVisualElementIdentification2)APEnvironment.VisualElementRepository.FindInstalledElement(((IVisualElem)elem).TypeName);
                if (viseleId != null)
                {
                    IAvailableInputEvent[] arrAvailableEvent = viseleId.AvailableInputEvents;
                    if (arrAvailableEvent != null)
                        foreach (IAvailableInputEvent availEvent in arrAvailableEvent)
                            _events.Add(availEvent.EventName, availEvent);
                }
            }

            /// <summary>
            /// A new list is built on every access. The category comes from IAvailableInputEvent2
            /// and the description from IAvailableInputEvent3, and each is null when that interface
            /// is absent, which lets AddPropertyViewNodes apply its defaults.
            /// </summary>
            public override IEnumerable<InputEventInfo> AvailableEvents
            {
                get
                {
                    List<InputEventInfo> lstInfos = new List<InputEventInfo>();
                    foreach (IAvailableInputEvent availEvent in _events.Values)
                    {
                        IAvailableInputEvent2 availEvent2 = availEvent as IAvailableInputEvent2;
                        string stCategories = availEvent2 != null ? availEvent2.LocalizedCategory : null;
                        IAvailableInputEvent3 availEvent3 = availEvent as IAvailableInputEvent3;
                        string stDescription = availEvent3 != null ? availEvent3.LocalizedDescription : null;
                        lstInfos.Add(new InputEventInfo(availEvent.EventName, stCategories, stDescription));
                    }

                    // sort events by name
                    lstInfos.Sort(delegate(InputEventInfo left, InputEventInfo right)
                    {
                        // String.CompareTo compares by the current culture, so this order can
                        // differ from the ordinal, case-insensitive matching used for lookups.
                        return left.Name.CompareTo(right.Name);
                    });

                    return lstInfos;
                }
            }

            /// <summary>
            /// Looks the event up case-insensitively and returns its MethodName, or null when the
            /// event is unknown.
            /// </summary>
            public override string MethodFromEvent(string stEvent)
            {
                IAvailableInputEvent availEvent = null;
                if (_events.TryGetValue(stEvent, out availEvent))
                    return availEvent.MethodName;

                return null;
            }
        }

        /// <summary>
        /// Builds the child node for one action. The name and description come from
        /// GenericInputActionTreeTableViewEditor, and the item gets that editor and the matching
        /// renderer. The category is copied from the parent, so nodeRoot.Item must already be set.
        /// </summary>
        private void AddPropertyViewNode(IPropertyViewNode nodeRoot, IInputAction action,
            Hashtable htObj2PropertyViewNode, Hashtable htPropertyViewItem2TypeNodeId, InputActionData data)
        {
            if (htObj2PropertyViewNode == null)
                throw new ArgumentNullException("htObj2PropertyViewNode");

            if (nodeRoot == null)
                throw new ArgumentNullException("nodeRoot");

            if (action == null)
                throw new ArgumentNullException("action");

            if (data == null)
                throw new ArgumentNullException("data");

            IPropertyViewNodeItemFactory pvnFactory = APEnvironment.CreatePropertyViewNodeItemFactory();

            IPropertyViewNode pvnActionNode = pvnFactory.CreatePropertyViewNode();
            System.Diagnostics.Debug.Assert(pvnActionNode != null);
            // is test only for backward compatibility, there are no projects available...
            if (pvnActionNode is IPropertyViewNode3)
                ((IPropertyViewNode3)pvnActionNode).SetId(GenericInputActionTreeTableViewEditor.GetActionName(action));

            IPropertyViewItem pvnActionItem = pvnFactory.CreatePropertyViewItem();
            pvnActionItem.Name = GenericInputActionTreeTableViewEditor.GetActionName(action);
            pvnActionItem.Description = GenericInputActionTreeTableViewEditor.GetActionDescription(action);
            pvnActionItem.Access = PropertyViewAccess.Readonly;
            pvnActionItem.Category = nodeRoot.Item.Category;

            pvnActionItem.EditorGuid = GenericInputActionTreeTableViewEditor.Guid;
            pvnActionItem.EditorFactory = new GenericInputActionEditorFactory();

            pvnActionItem.RendererGuid = GenericInputActionTreeTableViewRenderer.Guid;
            pvnActionItem.RendererFactory = new GenericInputActionRendererFactory();
            pvnActionItem.DataObject = data;
            pvnActionItem.Tag = PropertyViewItemTag.InputActionData;

            pvnActionNode.Item = pvnActionItem;

            if (pvnActionNode is ElreVia.Core.IGenericInterfaceExtensionProvider)
                if (((ElreVia.Core.IGenericInterfaceExtensionProvider)pvnActionNode).IsFunctionAvailable("SetId"))
                {
                    XmlDocument param = new XmlDocument();
                    param.AppendChild(param.CreateElement("Input"));
                    param.DocumentElement.AppendChild(param.CreateElement("Value"));
                    // Unlike the event nodes, the extension SetId here receives the action's
                    // description, while the IPropertyViewNode3 SetId above receives the action's
                    // name.
                    param.DocumentElement["Value"].InnerText = pvnActionItem.Description;
                    ((ElreVia.Core.IGenericInterfaceExtensionProvider)pvnActionNode).CallFunction("SetId", param);
                }

            nodeRoot.AppendChild(pvnActionNode);
            pvnActionNode.ParentNode = nodeRoot;
            // The action object itself is the key, so the same action instance added twice keeps
            // only the last node.
            htObj2PropertyViewNode[action] = pvnActionNode;
            htPropertyViewItem2TypeNodeId[pvnActionNode.Item] = pvnActionNode;
        }

        /// <summary>
        /// Scans the element's configured events in order and returns the Actions of the first one
        /// whose EventName or MethodName matches, ignoring case. When nothing matches, a new empty
        /// array is returned.
        /// </summary>
        private IInputAction[] GetActionsByEvent(string stEvent)
        {
            foreach (IInputEvent inputEvent in _elem.InputConfiguration.InputEvents)
            {
                // has event the same name like name in visu?
                if (String.Compare(stEvent, inputEvent.EventName, StringComparison.OrdinalIgnoreCase) == 0)
                    return inputEvent.Actions;

                // is this the correct method to the event?
                string method = MethodFromEvent(stEvent);
                // If MethodFromEvent returns null, only a configured event whose MethodName is
                // also null matches here, because String.Compare treats two nulls as equal.
                if (0 == String.Compare(inputEvent.MethodName, method, StringComparison.OrdinalIgnoreCase))
                    return inputEvent.Actions;
            }

            return new IInputAction[0];
        }

        public abstract IEnumerable<InputEventInfo> AvailableEvents { get; }

        public abstract string MethodFromEvent(string stEvent);
    }

    /// <summary>
    /// The actions array is required, while the event name is optional and is otherwise derived
    /// from the method name.
    /// </summary>
    class InputEvent : IInputEvent
    {
        IInputAction[] _actions;
        string _stMethod;
        string _stEventName;

        public InputEvent(IInputAction[] actions, string stMethod)
        {
            if (actions == null)
                throw new ArgumentNullException("actions");

            _actions = actions;
            _stMethod = stMethod;
        }

        public InputEvent(IInputAction[] actions, string stMethod, string stEventName)
            : this(actions, stMethod)
        {
            _stEventName = stEventName;
        }

        #region IInputEvent Member

        public IInputAction[] Actions
        {
            get { return _actions; }
        }

        /// <summary>
        /// Without an explicit name the event name is MethodName with a leading "EXECUTE" removed.
        /// For example "A.EXECUTEClick" gives MethodName "EXECUTEClick" and event name "Click".
        /// </summary>
        public string EventName
        {
            get
            {
                if (_stEventName != null)
                    return _stEventName;

                if (MethodName.StartsWith("EXECUTE"))
                    return MethodName.Remove(0, "EXECUTE".Length);
                else
                    return MethodName;
            }
        }

        public string MethodName
        {
            get
            {
                // Everything up to and including the first dot is dropped, so "A.B.C" gives "B.C"
                // and a name without a dot is returned whole.
                int index = _stMethod.IndexOf(".");
                if (index != -1)
                    return _stMethod.Remove(0, index + 1);
                else
                    return _stMethod;
            }
        }
        #endregion
    }

    /// <summary>
    /// Null input arrays become empty arrays. When CompilerVersions.GE_V35_1 is set, both arrays
    /// are sorted in place, so the caller's arrays are reordered as well.
    /// </summary>
    class InputConfigurationImpl : IInputConfiguration2
    {
        IComplexInput[] _complInputs;
        IInputEvent[] _eventInputs;
        bool _stdHandling;
        bool _bToDecideAboutStdHandling = false;
        ITypeNodeTree _tnt;
        GenericVisualElem _elem;

        public InputConfigurationImpl(IComplexInput[] comp, IInputEvent[] events, GenericVisualElem elem)
        {
            _elem = elem;
            if (comp != null)
            {
                if (CompilerVersions.GE_V35_1)
                    Array.Sort(comp, delegate(IComplexInput lhs, IComplexInput rhs)
                    {
                        // CompareTo follows the current culture, and a null ImplementationName on
                        // the left side throws NullReferenceException.
                        return lhs.ImplementationName.CompareTo(rhs.ImplementationName);
                    });
                _complInputs = comp;
            }
            else
                _complInputs = new IComplexInput[0];

            if (events != null)
            {
                if (CompilerVersions.GE_V35_1)
                    Array.Sort(events, delegate(IInputEvent lhs, IInputEvent rhs)
                    {
                        return lhs.MethodName.CompareTo(rhs.MethodName);
                    });
                _eventInputs = events;
            }
            else
                _eventInputs = new IInputEvent[0];
        }

        /// <summary>
        /// This configuration has no complex inputs and no events, only a fixed standard handling
        /// flag.
        /// </summary>
        public InputConfigurationImpl(bool bStdHandling, GenericVisualElem elem)
            : this(null, null, elem)
        {
            _stdHandling = bStdHandling;
        }

        public static InputConfigurationImpl GetButNotYetDecidedAboutStdHandling(ITypeNodeTree tnt)
        {
            // The element is null here. Standard handling is decided from tnt at the first read of
            // StandardInputhandling.
            return new InputConfigurationImpl(false, null) { _bToDecideAboutStdHandling = true, _tnt = tnt };
        }

        #region IInputConfiguration Member

        public IComplexInput[] ComplexInputs
        {
            get { return _complInputs; }
        }

        public IInputEvent[] InputEvents
        {
            get { return _eventInputs; }
        }

        /// <summary>
        /// On the first read after GetButNotYetDecidedAboutStdHandling, this searches tnt for type
        /// nodes carrying the GenerateEventsSignature attribute with "TriggerStandardInput", under
        /// the current language model version or 0. The flag becomes true if any basic node has a
        /// non-empty value string.
        /// </summary>
        public bool StandardInputhandling
        {
            get
            {
                if (!_bToDecideAboutStdHandling)
                    return _stdHandling;

                // The pending flag is cleared before the search, so the search runs at most once
                // and later reads return the stored result, false if the search threw.
                _bToDecideAboutStdHandling = false;
                // look for TriggerStandardInput
                foreach (ITypeNode node in Utilities.FindTypeNodesByCommonAttribute(_tnt,
                     CommonAttributes.GenerateEventsSignature,
                    Common.CurrentLanguageModelVersionOr0, "TriggerStandardInput"))
                {
                    if (node is IBasicTypeNode)
                    {
                        IBasicTypeNode basicTn = (IBasicTypeNode)node;
                        if (basicTn.Value != null && basicTn.Value.ToString().Length > 0)
                        {
                            _stdHandling = true;
                            break;
                        }
                    }
                }
                return _stdHandling;
            }
        }
        #endregion

        #region IInputConfiguration2 Member

        /// <summary>
        /// Forwards to the element, which performs the actual change.
        /// </summary>
        public void SetInputActions(IInputEvent intputEvent, IEnumerable<IInputAction> inputActions)
        {
            _elem.SetInputActions(intputEvent, inputActions);
        }

        #endregion
    }

    /// common stuff
    public abstract class Common
    {
        /// <summary>
        /// Major goes in the upper 16 bits and minor in the lower 16, each cut to 16 bits by the
        /// UInt16 cast. For example 3.5 gives 0x00030005, which is 196613, so versions compare
        /// numerically major first.
        /// </summary>
        public static uint LanguageModelVersion(int major, int minor)
        {
            return ((uint)(UInt16)major << 16) | ((UInt16)minor);
        }

        /// <summary>
        /// Returns 0 when there is no primary project, when the active profile is not an
        /// IVisualizationProfile3, or when it has no language model version info.
        /// </summary>
        public static uint CurrentLanguageModelVersionOr0
        {
            get
            {
                if (APEnvironment.Engine.Projects.PrimaryProject != null)
                {
                    IVisualizationProfile3 profile =
                            APEnvironment.VisualProfileMgr.ActiveProfile as IVisualizationProfile3;
                    IVersionInfo vi = profile == null ? null : profile.ProfileInfo2.LanguageModelVersionInfo;
                    if (vi != null)
                        return LanguageModelVersion(vi.MajorVersion, vi.MinorVersion);
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns true when every project has finished loading or does not need loading for the
        /// visualization, and also when there are no projects. It stops with false at the first
        /// unfinished project that provides visu structures or elements; the out value is
        /// discarded.
        /// </summary>
        public static bool ProjectLoadFinishedForVisu
        {
            get
            {
                int dummy;
                foreach (ElreVia.Core.IProject proj in APEnvironment.Engine.Projects.Projects)
                {
                    if (!APEnvironment.ObjectMgr.IsLoadProjectFinished(proj.Handle, out dummy))
                    {
                        if (HaveToLoadProject(proj.Handle))
                            return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Returns true only when the project info object holds either property as a boxed bool
        /// true; values of any other type do not count.
        /// </summary>
        private static bool HaveToLoadProject(int iProjHandle)
        {
            if (APEnvironment.ObjectMgr.ExistsObject(iProjHandle, Guids.ProjectInfoObject))
            {
                IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(iProjHandle, Guids.ProjectInfoObject);
                Debug.Assert(mo != null);
                ProjectInfoObject.IProjectInfoObject infoObj = (ProjectInfoObject.IProjectInfoObject)mo.Object;
                Debug.Assert(infoObj != null);
                if (infoObj.ContainsValue(VisuLibProperties.ProvidesVisuStructures))
                {
                    object val = infoObj.GetValue(VisuLibProperties.ProvidesVisuStructures);
                    if (val.GetType() == typeof(bool) && (bool)val)
                        return true;
                }
                if (infoObj.ContainsValue(VisuLibProperties.ProvidesElements))
                {
                    object val = infoObj.GetValue(VisuLibProperties.ProvidesElements);
                    if (val.GetType() == typeof(bool) && (bool)val)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any open project contains an object with this guid.
        /// </summary>
        public static bool ExistsObject(Guid objGuid)
        {
            foreach (ElreVia.Core.IProject proj in APEnvironment.Engine.Projects.Projects)
            {
                if (APEnvironment.ObjectMgr.ExistsObject(proj.Handle, objGuid))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// given a guid of an object find the guid of the device it belongs to
        /// </summary>
        /// <remarks>
        /// goes upwards to the root of the object hierarchy, and 
        /// remembers the first application it finds on the way
        /// </remarks>
        /// <param name="nProjectHandle"></param>
        /// <param name="guid"></param>
        /// <param name="gdApplication">[out] Guid of the Application the object lies in</param>
        /// <returns>Guid of device or Empty if not found</returns>
        public static Guid GetDeviceGuid(int nProjectHandle, Guid guid, out Guid gdApplication)
        {
            gdApplication = Guid.Empty;
            // A negative project handle or an empty guid returns Empty at once, with gdApplication
            // left Empty.
            if ((nProjectHandle < 0) || guid == Guid.Empty)
                return Guid.Empty;
            if (!APEnvironment.ObjectMgr.ExistsObject(nProjectHandle, guid))
                return Guid.Empty;

            IMetaObject objParent = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, guid);

            if (objParent == null)
                return Guid.Empty;
            // A device at the start is returned before the application check, so gdApplication
            // stays Empty in that case.
            if (objParent.Object is DeviceObject.IDeviceObject)
                return objParent.ObjectGuid;
            if (objParent.Object is ApplicationObject.IApplicationObject)
                gdApplication = objParent.ObjectGuid;

            // The walk keeps the first application met, which is the one nearest the start. It
            // returns Empty when a parent is missing or the root is reached without a device, and
            // gdApplication may still hold a value then. Example: an object under an application
            // under a device returns the device guid, with the application guid in gdApplication.
            while (objParent.ParentObjectGuid != Guid.Empty)
            {
                if (!APEnvironment.ObjectMgr.ExistsObject(objParent.ProjectHandle, objParent.ParentObjectGuid))
                    return Guid.Empty;
                objParent = APEnvironment.ObjectMgr.GetObjectToRead(objParent.ProjectHandle, objParent.ParentObjectGuid);
                if (objParent == null)
                    return Guid.Empty;
                if (gdApplication == Guid.Empty && objParent.Object is ApplicationObject.IApplicationObject)
                    gdApplication = objParent.ObjectGuid;

                if (objParent.Object is DeviceObject.IDeviceObject)
                    return objParent.ObjectGuid;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// These are the keys HaveToLoadProject looks up in a project's info object.
        /// </summary>
        public abstract class VisuLibProperties
        {
            public static readonly string ProvidesVisuStructures = "VisuStructural";
            public static readonly string ProvidesElements = "VisuElements";
        }
    }
}
