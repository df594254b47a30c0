#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.ObjectManager;
using PELTELOR.ElreVia.OnlineUI;
using PELTELOR.ElreVia.ObjectManagerDialogs;
using PELTELOR.ElreVia.lmo;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualPaintCommands;
using PELTELOR.ElreVia.ToolBox;
using PELTELOR.ElreVia.VarDeclObject;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.ProjectManager;
using PELTELOR.ElreVia.UtilitiesContrib;
using PELTELOR.ElreVia.ControlsContrib;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.Utilities;
using Microsoft.Win32;



#endregion

namespace PELTELOR.ElreVia.VisualEditor
{
    #region class VisualEditor

    /// <summary>
    /// Editor to edit visualizations
    /// </summary>
    public partial class VisualEditor : UserControl, IVisualEditor3, IHasTagToolBoxItems
    {
		#region consts
		private static readonly Guid GUID_VIEWPROPERTIEFACTORY = new Guid("{458169A4-3ABD-4340-AB70-8B75496D76AA}");
        private static readonly Guid GUID_EXPANSION_PERSISTENCE = new Guid("{880D2E43-0162-4daf-8EC3-68A805AECD5A}");
		#endregion

		#region fields

		private static VisualScheduler s_scheduler = new VisualScheduler();

		// Dragging/Pasting Offset
		private static int DRAG_OFFSET	= 2;
		private static int PASTE_OFFSET	= 10;

		// Keyboard offset for position changes
		private static int KEYOFFSET_BIGSTEP = 10;  // moving for 10 points at the time in arrow key + shift

		// Counter for pasting offset
		private static int _nPasteOffset = 0;

		// Pens to use when drawing tracking rectangle
		private static Pen _penSelectionBlack = new Pen(new SolidBrush(Color.Black), 1f);
		private static Pen _penSelectionWhite = new Pen(new SolidBrush(Color.White), 1f);
		#endregion

		#region methods

		internal class PositionAndElement
        {
            public int _iPosition;
            public IVisualElem _element;
            public PositionAndElement(int iPosition, IVisualElem element)
            {
                _iPosition = iPosition;
                _element = element;
            }
            public int Position { get { return _iPosition; } }
            public IVisualElem Element { get { return _element; } }
        }

        internal class PositionComparer : IComparer<PositionAndElement>
        {
            public int Compare(PositionAndElement x, PositionAndElement y)
            {
                return x.Position.CompareTo(y.Position);
            }
        }

        #region IHasOnlineMode Members

        /// <summary>
        /// Invalidates paint commands for given elment to invoke update on restore actions
        /// </summary>
        /// <param name="elemToAdd"></param>
        internal void InvalidateCachedPaintCommands(IVisualElem elemToAdd)
        {
            _offlineRenderer.InvalidatePaintCache(elemToAdd);
        }

        /// <summary>
        /// Order matters: elements are moved first, grouping is decided only on a drop, and paint
        /// caches are invalidated last so the cached commands reflect the final position and
        /// grouping.
        /// </summary>
        private void OffsetSelectionInElementList(int xOff, int yOff, bool shiftPressed, MessageType mtType)
        {
            // offset selected elements
            CurrentVisualElemList.OffsetSelection(xOff, yOff);
            if (mtType == MessageType.Drop)
            {
                GroupOrUngroupIfNecessary(shiftPressed);
            }
            foreach (IVisualElem selectedElem in this.CurrentVisualElemList.SelectedElements)
            {
                this.InvalidateCachedPaintCommands(selectedElem);
            }
        }

        /// <summary>
        /// Gets or sets the name of the visualization object.
        /// </summary>
        public string VisualizationName
		{
			get
			{
				// only update Caption if we are online and object is from a library
				if ((_metaObject != null) && (_onlineRenderer != null) && (_onlineRenderer.Online))
				{
					string sCaption = _metaObject.Name;

					// Plain name for a top-level object in the primary project; an object with a
					// parent or from another project gets a caption built with its context.
					if (_metaObject.ParentObjectGuid != Guid.Empty || _metaObject.ProjectHandle != APEnvironment.Engine.Projects.PrimaryProject.Handle) // Caption with context
					{
						sCaption = APEnvironment.CreateVisualizationAlgorithmHelper().GetVisualizationPathWithContext(_metaObject.ProjectHandle, _metaObject.ObjectGuid, APEnvironment.Engine.Projects.PrimaryProject.Handle, _onlineRenderer.ApplicationGuid);
					}

					return sCaption;
				}

				return string.Empty;
			}
			set
			{
				// Only acts online and when the name differs ignoring case, so setting the current
				// name again does nothing.
				if (_metaObject != null && (_onlineRenderer != null) && _onlineRenderer.Online && 
					!string.Equals(_metaObject.Name, value, StringComparison.OrdinalIgnoreCase))
				{
					IVisualObjectSearchAlgorithms2 la = APEnvironment.CreateVisualizationAlgorithmHelper();
					Guid guid = Guid.Empty;
					int nProject = APEnvironment.Engine.Projects.PrimaryProject.Handle;

					// search for visualization
					if (la.FindVisualization(value, APEnvironment.Engine.Projects.PrimaryProject.Handle, _onlineRenderer.ApplicationGuid, out nProject, out guid))
					{
						// close all opened changed views with matching caption
						foreach (IEditorView view in APEnvironment.Engine.Frame.GetEditorViews())
						{
							if (string.Equals(view.Caption, value, StringComparison.OrdinalIgnoreCase))
								APEnvironment.Engine.Frame.CloseView(view);
						}

						// The project handle and guid come from FindVisualization; when it finds
						// nothing the editor stays on the current object.
						_compoundEditor.SetObject(nProject, guid);
						_compoundEditor.Reload();
						APEnvironment.Engine.Frame.UpdateCaption(_compoundEditor);
                        if (APEnvironment.Engine.Frame is IFrame8)
                            ((IFrame8)APEnvironment.Engine.Frame).RaiseActiveViewChanged();
					}
				}
			}
		}

		public string GetOnlineHelpKeyword()
		{
			foreach (PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic onlineHelp in GetCurrentlySelectedElementIdentsWithOnlineHelp())
			{
				string keyword = onlineHelp.GetOnlineHelpKeyword();
				if (!string.IsNullOrEmpty(keyword))
					return keyword;
			}

			return null;
		}

		public string GetOnlineHelpUrl()
		{
			// Returns the first non-null URL across all selected element types, or null if none
			// has one.
			return GetOnlineHelpUrls().FirstOrDefault(url => url != null);
		}

		public IEnumerable<string> GetOnlineHelpUrls()
		{
			return GetCurrentlySelectedElementIdentsWithOnlineHelp()
				.SelectMany(onlineHelp => (onlineHelp is PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic2)
					? ((IEnumerable<string>)((PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic2)onlineHelp).GetOnlineHelpUrls() ?? Enumerable.Empty<string>())
					: new[] { onlineHelp.GetOnlineHelpUrl() });
		}

		private IEnumerable<PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic> GetCurrentlySelectedElementIdentsWithOnlineHelp()
		{
			foreach (IVisualElementIdentification elementIdent in GetCurrentlySelectedElementIdents())
			{
				if (elementIdent is PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic2)
				{
					PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic2 hasOnlineHelp = elementIdent as PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic2;
					// An element with this interface is skipped only when it has neither a keyword
					// nor a URL list; a non-null but empty URL list still counts.
					if ((hasOnlineHelp == null || hasOnlineHelp.GetOnlineHelpKeyword() == null) && (hasOnlineHelp.GetOnlineHelpUrls() == null))
						continue;
					yield return hasOnlineHelp;
					continue;
				}

				PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic hasOnlineHelp1 = elementIdent as PELTELOR.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic;
				if (hasOnlineHelp1 == null || (hasOnlineHelp1.GetOnlineHelpKeyword() == null && hasOnlineHelp1.GetOnlineHelpUrl() == null))
					continue;
				yield return hasOnlineHelp1;
			}
		}

		private IEnumerable<IVisualElementIdentification> GetCurrentlySelectedElementIdents()
		{
			// Selection is reduced to one entry per type name, compared ignoring case, so several
			// elements of the same type give a single help lookup. Types not found among installed
			// elements are skipped.
			HashSet<string> processedElements = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			IVisualElem[] visElems = CurrentVisualElemList.SelectedElements;
			for (int i = 0; i < visElems.Length; i++)
			{
				IVisualElem visElem = visElems[i];

				if (processedElements.Contains(visElem.TypeName))
					continue;
				processedElements.Add(visElem.TypeName);

				IVisualElementIdentification elementIdent = APEnvironment.VisualElementRepository.FindInstalledElement(visElem.TypeName);
				
				if (elementIdent == null)
					continue;

				yield return elementIdent;
			}
		}

		#endregion
		public bool UseProviderOnlineHelp
		{
			get { return true; }
		}

        #region IPropertyViewProvider2 Member

        public Guid PersistenceGuid
        {
            get { return GUID_EXPANSION_PERSISTENCE;}
        }

        public PropertyViewNodeExpansionType ExpansionType
        {
            get { return PropertyViewNodeExpansionType.eGlobalNoExplicitSave; }
        }

        public string[] GetExpandedNodes(Guid persistenceGuid)
        {
            // Without a stored ArrayList an empty array is returned rather than null, so callers
            // can iterate without checking.
            if (OptionHelper.GetOptionKey(persistenceGuid).HasValue("ExpandedObjects", typeof(ArrayList)))
            {
                ArrayList alExpandedObjects = (ArrayList)OptionHelper.GetOptionKey(persistenceGuid)["ExpandedObjects"];
                string[] aExpandedNodes = new string[alExpandedObjects.Count];
                alExpandedObjects.CopyTo(aExpandedNodes);
                return aExpandedNodes;
            }
            else
                return new string[] { };
        }

        public void SetExpandedNodes(Guid persistenceGuid, string[] expandedNodes)
        {
            // Passing null for expandedNodes would make the ArrayList constructor throw.
            OptionHelper.GetOptionKey(persistenceGuid)["ExpandedObjects"] = new ArrayList(expandedNodes);
        }

        private void SetTopmostNode(Guid persistenceGuid, string stTopmostNode)
        {
            OptionHelper.GetOptionKey(persistenceGuid)["TopmostNode"] = stTopmostNode;
        }

        public string GetTopmostNode(Guid persistenceGuid)
        {
            // An absent or non-string value yields an empty string, never null.
            if (OptionHelper.GetOptionKey(persistenceGuid).HasValue("TopmostNode", typeof(string)))
            {
                return (string)OptionHelper.GetOptionKey(persistenceGuid)["TopmostNode"];
            }
            else
                return string.Empty;
        }
        #endregion

        #region VisualXmlConstants

        /// <summary>
		/// Constant definitions for (de)serializing information from / to xml.
		/// </summary>
		public abstract class VisualXmlConstants
		{
            /// <summary>
            /// Input node
            /// </summary>
            public const string TAG_INPUT = "Input";
            /// <summary>
            /// Value node
            /// </summary>
			public const string TAG_VALUE = "Value";                            // xml-entry     
            /// <summary>
            /// String list node
            /// </summary>
            public const string TAG_STRINGLIST = "StringList";                  // xml-entry 
            /// <summary>
            /// String node
            /// </summary>
            public const string TAG_STRING = "String";						    // xml-entry  
            /// <summary>
            /// Persistence guid node
            /// </summary>
            public const string TAG_PERSISTENCEGUID = "PersistenceGuid";        // xml-entry  
            /// <summary>
            /// Expaned nodes node
            /// </summary>
            public const string TAG_EXPANDEDNODES = "ExpandedNodes";            // xml-parameter  
            /// <summary>
            /// Topmost node node
            /// </summary>
            internal const string TAG_TOPMOSTNODE = "TopmostNode";              // xml-parameter  
		}

		#endregion

        #region VisualObjectManager Helper
        #region Queued Event handling

        /// <summary>
        /// VisualEditorEventQueue
        /// </summary>
        private class VisualEditorEventQueue
        {
            private class QueueElem
            {
                public EventDescription EventDesc;
                public bool Mouse;

                public QueueElem(bool bMouse, EventDescription eventDesc)
                {
                    Mouse = bMouse;
                    EventDesc = eventDesc;
                }
            }

            /// <summary>
            /// A counter rather than a flag, because ExecuteAllWithMouseEvent increments it and
            /// then calls ExecuteAll, which increments it again; Executing stays true until the
            /// outermost call has finished.
            /// </summary>
            private int _nExecuting = 0;
            private Queue<QueueElem> _queue = new Queue<QueueElem>();
            private QueueElem _lastQueueElem = null;

            /// <summary>
            /// Enqueue mouse event
            /// </summary>
            /// <param name="mtType"></param>
            /// <param name="xIn"></param>
            /// <param name="yIn"></param>
            /// <param name="bOnline"></param>
            public void EnqueueMouseEvent(MessageType mtType, int xIn, int yIn, bool bOnline)
            {
                // dwTag is first set to the raw message type and only replaced for Down, Up and
                // Move; other types are queued with their own numeric value. Coordinates are cast
                // to uint, so a negative position wraps around and is cast back to int in
                // ExecuteMouse.
                EventDescription eventDesc = new EventDescription();
                eventDesc.dwTag = (uint)mtType;
                eventDesc.dwParam1 = (uint)xIn;
                eventDesc.dwParam2 = (uint)yIn;

                switch (mtType)
                {
                    case MessageType.Down:
                        eventDesc.dwTag = 0x000002;		// LBUTTONDOWN
                        break;
                    case MessageType.Up:
                        eventDesc.dwTag = 0x000004;		// LBUTTONUP
                        break;
                    case MessageType.Move:
                        eventDesc.dwTag = 0x000010;		// MOUSEMOVED
                        // Consecutive move events coalesce: if the most recently queued element is
                        // still pending and is a mouse move, its coordinates are overwritten
                        // instead of adding a new entry. Down and up events are never merged, so a
                        // click is never lost, only intermediate positions between them.
                        if (_lastQueueElem != null && _lastQueueElem.Mouse && _lastQueueElem.EventDesc.dwTag == 0x000010)
                        {
                            // the last event must be a mouse event and it must be a mouse move event
                            // there's no need to queue mouse move events (and to store them and to trigger them later)
                            // because only the last one is needed
                            _lastQueueElem.EventDesc = eventDesc;
                            return;
                        }
                        break;
                }

				Enqueue(new QueueElem(true, eventDesc));
            }

            /// <summary>
            /// Enqueue key event
            /// </summary>
            /// <param name="bDown"></param>
            /// <param name="key"></param>
            /// <param name="modifiers"></param>
            public void EnqueueKeyEvent(bool bDown, Keys key, Keys modifiers)
            {
                EventDescription eventDesc = new EventDescription();
                // Key down and key up share this path with different tags; the key code and
                // modifier mask are stored as raw uints. Char events use a separate tag and carry
                // only the character.
                eventDesc.dwTag = bDown ? 0x000080u : 0x000100u;
                eventDesc.dwParam1 = (uint)key;
                eventDesc.dwParam2 = (uint)modifiers;

                Enqueue(new QueueElem(false, eventDesc));
            }

            /// <summary>
            /// Enqueue key char event
            /// </summary>
            /// <param name="c"></param>
            public void EnqueueKeyCharEvent(char c)
            {
                EventDescription eventDesc = new EventDescription();
                eventDesc.dwTag = 0x000101u;
                eventDesc.dwParam1 = c;

                Enqueue(new QueueElem(false, eventDesc));
            }

            /// <summary>
            /// Execute all queued elements with mouse event
            /// </summary>
            /// <param name="editor"></param>
            /// <param name="mtType"></param>
            /// <param name="xIn"></param>
            /// <param name="yIn"></param>
            public void ExecuteAllWithMouseEvent(VisualEditor editor, MessageType mtType, int xIn, int yIn)
            {
                // The finally block keeps the counter balanced when a handler throws, otherwise
                // Executing would stay true for the rest of the editor's life.
                try
                {
                    _nExecuting++;

                    // execute selected event with mouse move
                    editor.HandleMouse(mtType, new Point(xIn, yIn));

                    // execute all pending events
                    ExecuteAll(editor);
                }
                finally
                {
                    _nExecuting--;
                }
            }

            /// <summary>
            /// Execute all queued elements
            /// </summary>
            /// <param name="editor"></param>
            public void ExecuteAll(VisualEditor editor)
            {
                try
                {
                    _nExecuting++;

                    // execute pending events in queue
                    while (_queue.Count > 0)
                    {
                        QueueElem queueElem = Dequeue();
                        if (queueElem.Mouse)
                        {
                            ExecuteMouse(editor, queueElem.EventDesc);
                        }
                        else
                        {
                            ExecuteKey(editor, queueElem.EventDesc);
                        }
                    }

                    // Repainting synchronously during a drag shows the new positions at once
                    // unless updates are suppressed while mouse events are handled.
                    if (!editor._bPreventUpdateDuringMouseEvents && editor._dragInfo.DuringDragOperation)
                    {
                        editor.Invalidate();
                        editor.Update();
                    }

                    // if an object is dragged redraw property browser to display geometry
                    if (editor._dragInfo.ObjectDrag != DragType.IDLE)
                        editor.UpdatePropertyView();
                }
                finally
                {
                    _nExecuting--;
                }
            }

            /// <summary>
            /// Every enqueue records the new element as the last one, which is what lets the next
            /// mouse move replace it; key and char events break a run of moves because their Mouse
            /// flag is false.
            /// </summary>
            private void Enqueue(QueueElem elem)
            {
                _queue.Enqueue(elem);
                _lastQueueElem = elem;
            }

            /// <summary>
            /// Clearing _lastQueueElem once the queue drains keeps a later move from overwriting an
            /// element that has already been dequeued and executed; coalescing only ever applies to
            /// an entry still waiting in the queue.
            /// </summary>
            private QueueElem Dequeue()
            {
                QueueElem elem = _queue.Dequeue();
                if (_queue.Count == 0)
                {
                    _lastQueueElem = null;
                }
                return elem;
            }

            private void ExecuteKey(VisualEditor editor, EventDescription eventDescription)
            {
                if (editor._onlineRenderer != null)
                {
                    // Key events are only forwarded when an online renderer exists; otherwise they
                    // are dequeued and dropped.
                    editor._onlineRenderer.HandleKey(eventDescription);
                    // in case of using keyboard, always boost monitoring of online
                    s_scheduler.Boost(editor.OnMonitoringTick);
                }
            }

            private void ExecuteMouse(VisualEditor editor, EventDescription eventDescription)
            {
                // Any tag other than the three mouse codes falls back to Down, because the
                // variable starts as Down and the switch has no default.
                MessageType mtType = MessageType.Down;
                switch (eventDescription.dwTag)
                {
                    case 0x000002:		// LBUTTONDOWN
                        mtType = MessageType.Down;
                        break;
                    case 0x000004:		// LBUTTONUP
                        mtType = MessageType.Up;
                        break;
                    case 0x000010:		// MOUSEMOVED
                        mtType = MessageType.Move;
                        break;
                }

                editor.HandleMouse(mtType, new Point((int)eventDescription.dwParam1, (int)eventDescription.dwParam2));
            }

            /// <summary>
            /// Indicates if queue executes events by itself
            /// </summary>
            public bool Executing
            {
                get { return _nExecuting > 0; }
            }
        }

        #endregion
        #endregion

        #region VisualFactory Helper
        /// <summary>
        /// CreateElementByMouse
        /// </summary>
        private class CreateElementByMouse
        {
            private IVisualElem _elem;
            private IToolBoxItem _toolBoxItem;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="elem">The element to create.</param>
            /// <param name="toolBoxItem">The toolbox item to select (which contains the element)</param>
            internal CreateElementByMouse(IVisualElem elem, IToolBoxItem toolBoxItem)
            {
                Debug.Assert(elem != null, "elem != null");
                Debug.Assert(toolBoxItem != null, "toolBoxItem != null");

                _elem = elem;
                _toolBoxItem = toolBoxItem;
            }

            /// <summary>
            /// Handle mouse on create.
            /// </summary>
            /// <param name="visualEditor">The resposible visual editor.</param>
            /// <param name="mtType">The mouse event type</param>
            /// <param name="x">X</param>
            /// <param name="y">Y</param>
            /// <returns>true, if create completes, false otherwise</returns>
            internal bool HandleMouseOnCreate(VisualEditor visualEditor, MessageType mtType, int x, int y)
            {
                Debug.Assert(visualEditor != null, "visualEditor != null");
                bool bCreateComplete = _elem.HandleMouseOnCreate(visualEditor, mtType, x, y);
                if (bCreateComplete)
                {
                    // Creation ends by switching back to the pointer tool and dropping this
                    // helper, so the next click selects instead of creating again.
                    visualEditor.SelectPointerTool(_toolBoxItem);
                    visualEditor._createElemByMouse = null;

                    // one must always set the element selected AFTER downclick, otherwise it won't be selected
                    visualEditor.SelectAll(false);
                    _elem.Selected = true;
                    if (_elem is IVisualElem15)
                        ((IVisualElem15)_elem).FirstSelected = true;
                    visualEditor.ScheduleOpenElementSpecificConfigurationDialog(_elem);

                    // the focus is always set by the visualEditor
                    visualEditor.Focus();
                    visualEditor.UpdatePropertyView();
                    visualEditor.Invalidate();
                }
                return bCreateComplete;
            }
        }

        #endregion
        #region OnlineStateHelper

        /// <summary>
        /// Helper class encapsulating some restrictions concerning the calls of online methods (non-empty visobj)
        /// </summary>
        private class OnlineStateHelper
        {
            private VisualEditor _editor;
            private bool _online;
            internal OnlineStateHelper(VisualEditor ed)
            {
                Debug.Assert(ed != null, "ed != null");
                _editor = ed;
            }

            internal bool Online
            {
                get { return _online; }
                set
                {
                    bool bOldOnline = _online;
                    _online = value;
                    // Side effects run only on an actual change, so setting the same value twice
                    // raises no event.
                    if (_online != bOldOnline)
                    {
                        if (_online)
                            _editor.Cursor = Cursors.Arrow;

                        _editor.RaiseOnlineModeChanged();
                    }
                }

            }

        }

        #endregion

        #region VisibilityInfoForOnlineHandling
        private class VisibilityInfoForOnlineHandling
        {
            private bool _visible;
            private bool _visibilityActive;

            private bool _shouldAdaptOnlineMode;
            private bool _reconnect;

            private VisualEditor _owningEd;

            internal VisibilityInfoForOnlineHandling(VisualEditor owningEd)
            {
                Debug.Assert(owningEd != null, "owningEd != null");
                _owningEd = owningEd;
            }

            internal bool Visible
            {
                get { return _visible; }
            }

            /// <summary>
            /// Called only from InitOnlineMode if this is explicitly called by the engine to openprocess it locally
            /// Returns true if the adaption should be done with a delay
            /// </summary>
            /// <param name="bReconnect"></param>
            /// <returns></returns>
            internal bool DelayAdaptOnlineMode(bool bReconnect)
            {
                // Before Enable is called visibility is ignored and adaptation always happens at
                // once; afterwards a hidden editor postpones it until it becomes visible.
                if (_visibilityActive && !_visible)
                {
                    // do the online adaption as soon as the editor becomes visible
                    _shouldAdaptOnlineMode = true;
                    _reconnect = bReconnect;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Called from VisualEditor if the view is visible is notified via IViev.NotifyOnVisibiltyChanged
            /// </summary>
            /// <param name="visible"></param>
            internal void NotifyVisibilityChanged(bool visible)
            {
                _visible = visible;

                // The pending request is cleared on the first visibility change even when that
                // change hides the view, so a later show does not adapt again.
                if (_shouldAdaptOnlineMode)
                {
                    // handle deferred resetting
                    _shouldAdaptOnlineMode = false;

                    if (_visible)
                    {
                        _owningEd.SafeAdaptOnlineMode(true, _reconnect);
                    }
                }
            }

            /// <summary>
            /// Called from VisualEditor if the view is visible is notified via IViev.NotifyOnVisibiltyChanged
            /// needed so that no InitOnlineMode is handled if view is created by a context switch
            /// </summary>
            internal void Enable()
            {
                _visibilityActive = true;
            }
        }
        #endregion // VisibilityInfoForOnlineHandling

        #region IVisualEditor3 Members
        private static bool AsyncEventOnlineHandling
        {
            get
            {
                // Read once from the OEM customization and cached in a static for the process; a
                // missing entry means false.
                if (!s_bAsyncEventOnlineHandling.HasValue)
                {
                    if (APEnvironment.Engine.OEMCustomization.HasValue("VisualEditor", "WPFOnlineAccessDuringEventsWorkaround"))
                    {
                        s_bAsyncEventOnlineHandling = APEnvironment.Engine.OEMCustomization.GetBoolValue("VisualEditor", "WPFOnlineAccessDuringEventsWorkaround");
                    }
                    else
                        s_bAsyncEventOnlineHandling = false;
                }

                return s_bAsyncEventOnlineHandling.Value;
            }
        }

        #endregion

        #region Members of IHasTagToolBoxItems, IVisualElem

        /// <summary>
        /// Gets the items shown in the toolbox view of this visual editor.
        /// </summary>
        /// <param name="iPreferedImageSize">The prefered image size for the items icons.</param>
        /// <returns>The toolbox items for this editor.</returns>
		public IEnumerable<ITagToolBoxItem> GetTagToolBoxItemsWithPreferedImageSize(int iPreferedImageSize)
        {
            // The toolbox list is rebuilt on every call and stored in _toolBoxItems; only items
            // that also implement ITagToolBoxItem are returned.
            _toolBoxItems = VisualObjectManager.Singleton.GetAvailableToolBoxItems(this, false, _htAvailableTargetVisualElements, _htAdditionalAvailableTargetVisualElements, _htNotAvailableTargetVisualElements, _htInverseAvailableTargetVisualElements, _visualInformationService2, iPreferedImageSize, false);
			List<ITagToolBoxItem> tagToolBoxItems = new List<ITagToolBoxItem>();
			foreach (IToolBoxItem item in _toolBoxItems)
			{
				if (item is ITagToolBoxItem)
					tagToolBoxItems.Add((ITagToolBoxItem)item);
			}
			return tagToolBoxItems;
        }

		/// <summary>
		/// Indicates if this editor has tag toolbox items.
		/// </summary>
        public bool HasTagToolBoxItems
        {
            get { return (_toolBoxView is ITagToolBoxView); }
        }

        /// <summary>
        /// Gets/Sets the tag configuration.
        /// </summary>
        public string TagConfiguration
        {
            get { return OptionHelper.TagToolBoxTagConfiguration; }
            set { OptionHelper.TagToolBoxTagConfiguration = value; }
        }

        /// <summary>
        /// Gets/Sets the tag zoom value.
        /// </summary>
        public int ZoomValue
        {
            get { return OptionHelper.TagToolBoxZoomValue; }
            set { OptionHelper.TagToolBoxZoomValue = value; }
        }
        #endregion

        #region INotifyOnVisibilityChanged Members

        public void OnVisibilityChanged(bool bVisible)
        {
			// The renderer only hears about visibility while online; the deferred adaptation state
			// is updated either way.
			if (_onlineStateInfo.Online)
			{
				_onlineRenderer.OnVisibilityChanged(bVisible, _nProjectHandle, _objectGuid);
			}
			_onlineVisiblityInfo.NotifyVisibilityChanged(bVisible);
        }

        #endregion

        #region IVisualOnlineHelper Members

        public void EnableVisibilityChangeNotification()
        {
            _onlineVisiblityInfo.Enable();
        }
        #endregion
		#endregion
    }

	#endregion
}
