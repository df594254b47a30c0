using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// An element of a visualisation as the element creators fill it: its members by their paths
    /// ("m_StaticPosition.iX"), each made when it is first written.
    /// </summary>
    public class GenericVisualElem : IVisualElemMemberProvider
    {
        private readonly Dictionary<string, Member> _members = new Dictionary<string, Member>();

        /// <summary>The member of the path; where it is missing, a new one holding the default value when bCreate is set, else null.</summary>
        public IVisualElemMember GetVisualElemMember(string stMemberId, bool bCreate, object defaultValue)
        {
            Member member;
            if (!_members.TryGetValue(stMemberId, out member) && bCreate)
            {
                member = new Member(_members.Count, defaultValue);
                _members.Add(stMemberId, member);
            }
            return member;
        }

        /// <summary>The member whose id is the CRC id number; where it is missing, a new one of that id (at the path, else
        /// under the number) holding the default value when bCreate is set, else null.</summary>
        public IVisualElemMember GetVisualElemMember(long lCRCIdNumber, string stMemberId, bool bCreate, object defaultValue)
        {
            foreach (Member existing in _members.Values)
            {
                if (existing.Id == lCRCIdNumber)
                    return existing;
            }
            if (!bCreate)
                return null;
            Member member = new Member(lCRCIdNumber, defaultValue);
            _members.Add(stMemberId ?? lCRCIdNumber.ToString(), member);
            return member;
        }

        /// <summary>The paths of the members, in the order they were made (an element's member list, a copy's creator).</summary>
        public IEnumerable<string> MemberPaths
        {
            get { return _members.Keys; }
        }

        /// <summary>The element's number in its visualisation (its hotkeys name it by this).</summary>
        public int Id { get; set; }

        /// <summary>The keys and modifiers the target offers for hotkeys, as the editor handed them; null for none.</summary>
        public PELTELOR.ElreVia.VisualObject.IAvailableHotkeysProvider HotkeysProvider { get; private set; }

        /// <summary>The visualisation's hotkey configuration, as the editor handed it; null for none.</summary>
        public PELTELOR.ElreVia.VisualObject.IHotkeysConfiguration HotkeysConfiguration { get; private set; }

        /// <summary>Keeps the hotkeys the editor hands the element.</summary>
        public void SetHotkeysInformation(PELTELOR.ElreVia.VisualObject.IAvailableHotkeysProvider hotkeysProvider, PELTELOR.ElreVia.VisualObject.IHotkeysConfiguration hotkeysConfig)
        {
            HotkeysProvider = hotkeysProvider;
            HotkeysConfiguration = hotkeysConfig;
        }

        /// <summary>Raised when a hotkey setting of the element changed.</summary>
        public event VisualElementHotkeyConfigurationChangedEventHandler HotkeysChanged;

        /// <summary>Raised when a hotkey setting of the element changed; carries the element's access rights.</summary>
        public event System.EventHandler<VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights> HotkeysWithAccessRightsChanged;

        /// <summary>Tells the element's listeners (the editor) that a hotkey setting changed (the hotkey property helpers call it).</summary>
        public void RaiseHotkeysChanged(VisualElementHotkeyConfigurationChangedEventArgs e)
        {
            HotkeysChanged?.Invoke(this, e);
        }

        /// <summary>As RaiseHotkeysChanged, with the element's access rights.</summary>
        public void RaiseHotkeysWithAccessRighsChanged(VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights e)
        {
            HotkeysWithAccessRightsChanged?.Invoke(this, e);
        }

        /// <summary>The events configured for the element, each with its actions (InputConfiguration).</summary>
        private readonly List<IInputEvent> _inputEvents = new List<IInputEvent>();

        private IVisualElemEditiorContext _editorContext;

        /// <summary>The element's input configuration: the events configured for it with their actions.</summary>
        public IInputConfiguration InputConfiguration
        {
            get { return new InputConfigurationImpl(null, _inputEvents.ToArray(), this); }
        }

        /// <summary>The actions of the event from now on (the event of that method is replaced; without actions it is
        /// dropped).</summary>
        public void SetInputActions(IInputEvent inputEvent, IEnumerable<IInputAction> inputActions)
        {
            _inputEvents.RemoveAll(e => string.Equals(e.MethodName, inputEvent.MethodName, System.StringComparison.OrdinalIgnoreCase));
            IInputAction[] actions = new List<IInputAction>(inputActions).ToArray();
            if (actions.Length > 0)
                _inputEvents.Add(new InputEvent(actions, inputEvent.MethodName, inputEvent.EventName));
        }

        /// <summary>Keeps the context of the visualisation the editor edits the element in.</summary>
        public void SetEditorContext(IVisualElemEditiorContext context)
        {
            _editorContext = context;
        }

        /// <summary>The project of the editor's context; -1 where the editor handed none.</summary>
        public int ProjectHandleFromEditorContext
        {
            get { return _editorContext != null ? _editorContext.ProjectHandle : -1; }
        }

        /// <summary>Adds a node for each input event the element offers below the root, each with a node for each of
        /// its configured actions; the event's node is edited in the input configuration dialog.</summary>
        public void BuildInputPropertyNodes(PELTELOR.ElreVia.PropertyView.IPropertyViewNode root)
        {
            InputEventHelper helper = InputEventHelper.CreateInstance(this);
            helper.AddPropertyViewNodes(root, helper.AvailableEvents, new System.Collections.Hashtable(), new System.Collections.Hashtable());
        }

        /// <summary>Where the node is an input event's, the actions the value carries become the event's; gives back the
        /// value that undoes it (the actions before), else null.</summary>
        public object InputPropertyChanged(PELTELOR.ElreVia.PropertyView.IPropertyViewNode node, object value)
        {
            InputEditorData data = value as InputEditorData;
            if (!(node.Item.Tag is PropertyViewItemTag) || (PropertyViewItemTag)node.Item.Tag != PropertyViewItemTag.InputData || data == null)
                return null;
            InputEventHelper helper = InputEventHelper.CreateInstance(this);
            InputEvent inputEvent = new InputEvent(new IInputAction[0], helper.MethodFromEvent(data.configurationEvent), data.configurationEvent);
            InputEditorData previous = new InputEditorData { elem = data.elem, configurationEvent = data.configurationEvent };
            foreach (IInputEvent configured in _inputEvents)
            {
                if (string.Equals(configured.MethodName, inputEvent.MethodName, System.StringComparison.OrdinalIgnoreCase))
                    previous.selectedActions = configured.Actions;
            }
            SetInputActions(inputEvent, data.selectedActions);
            return previous;
        }

        private sealed class Member : IVisualElemMember
        {
            public Member(long lId, object value)
            {
                Id = lId;
                Value = value;
            }

            public object Value { get; set; }

            public long Id { get; }
        }
    }
}
