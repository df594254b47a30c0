/*
 * Watches project-structure transactions and raises ChildObjectAddedOrRemoved when a child is
 * created, deleted or moved under one of a fixed set of monitored objects. The constructor copies
 * the references into an array and subscribes to a new router. Each completed transaction raises
 * the event at most once, on the first matching change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using CodeObject;

namespace Evsatro.DiagramEditor.Services
{
	internal class EditorViewMonitor
	{
		private readonly ProjectStructureEventsRouter eventsRouter;

		private readonly ObjectRef[] monitoredObjectRefs;
		
		public EditorViewMonitor(params ObjectRef[] monitoredObjectRefs)
			: this(monitoredObjectRefs as IEnumerable<ObjectRef>)
		{
		}
		
		public EditorViewMonitor(IEnumerable<ObjectRef> monitoredObjectRefs)
		{
			this.eventsRouter = new ProjectStructureEventsRouter();
			this.eventsRouter.TransactionCompleted += OnTransactionCompleted;
			
			this.monitoredObjectRefs = monitoredObjectRefs.ToArray();
		}

		public event EventHandler ChildObjectAddedOrRemoved;
		
		private void OnTransactionCompleted(object sender, PSChangedEventArgs e)
		{
			foreach (var change in e.Changes) {
				if (IsChildOfMonitoredObject(change)) {
					ChildObjectAddedOrRemoved?.Invoke(this, EventArgs.Empty);
					return;
				}
			}
		}
		
		private bool IsChildOfMonitoredObject(IPSChange change)
		{
			var move = change as IPSMove;
			
			// A move counts when either the old or the new parent is monitored.
			if (move != null) {
				return IsMonitoredObject(move.OldParentNode)
					|| IsMonitoredObject(move.NewParentNode);
			}
			
			switch (change.Action) {
				case PSChangeAction.Created:
				case PSChangeAction.Deleted:
					return IsMonitoredObject(change.AffectedNode.ParentNode);
				
				// Any other action is ignored.
				default:
					return false;
			}
		}
		
		private bool IsMonitoredObject(IPSNode node)
		{
			// A node whose parent is null never matches.
			if (node == null)
				return false;
			
			var objectRef = ObjectRef.ToObjectRef(node);
			
			return IsMonitoredObjet(objectRef);
		}
		
		private bool IsMonitoredObjet(ObjectRef objectRef)
		{
			// Matches by ObjectRef equality, with a linear scan over the monitored references.
			return this.monitoredObjectRefs.Contains(objectRef);
		}
	}
}
