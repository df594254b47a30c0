/*
 * Shows and edits an Ethernet connector's parameters in a form control that a FormParameterLoader
 * fills from the editor's object. The constructor builds the loader and control and records the
 * online state and protocol count. It then collects the references to watch and subscribes to
 * object-manager modifications and frame online-state changes. Reload refreshes the adapter's
 * devices, the loader and the control inside one TempCache scope. Save mirrors redundant PLC
 * addresses before the loader writes. The modification subscription is dropped when the control is
 * disposed, and the online-state one in Dispose.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using CodeBaseUI.DeviceEditor;
using CodeBaseUI.Loader;
using CodeObject;
using DeviceBinding;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.OnlineUI;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings;
using Utility;
using Evsatro.Devices.Configurations.Helpers;
using EthConnectorHelper = Evsatro.DiagramEditor.Components.Ethernet.Bindings.EthConnectorHelper;

namespace Evsatro.DiagramEditor.Components.Ethernet.ModulePages
{
	public class EthConnectorPage : ICodeBaseEditorPage, IDisposable
	{
		private readonly FormParameterLoader loader;
		private readonly ObjectRef[] monitoredEthConnectorsRefs;
		private readonly ObjectRef ethConnectorRef;
		private EthConnectorControl ethConnectorControl;
		private IConnectorEditorFrame connectorEditorFrame;
		/// <summary>
		/// Number of sub-objects of the edited connector at the last check. CheckProtocols compares
		/// against it so that full validation runs only when the count changes.
		/// </summary>
		private int lastProtocolsCount;

		#region Constructors...
		public EthConnectorPage(IConnectorEditorFrame connectorEditorFrame)
		{
			NetExtensions.Contracts.RequireArgNotNull(connectorEditorFrame, "connectorEditorFrame");
			this.connectorEditorFrame = connectorEditorFrame;

			IEditor editor = connectorEditorFrame.Editor;
			// The page counts as online when the frame's online application GUID differs from
			// Guid.Empty.
			bool state = GetOnlineState(this.connectorEditorFrame);

			IDeviceAdapter adapter = EthConnectorHelper.CreateDeviceAdapter();
			this.ethConnectorControl = new EthConnectorControl();
			this.ethConnectorControl.Disposed += this.OnControlDisposed;
			// The loader reports field errors through the control's ErrorProvider, so the control
			// must exist before the loader is built.
			this.loader = new FormParameterLoader(adapter, editor, this.ethConnectorControl.ErrorProvider);
			this.ethConnectorControl.LoadForm(this.loader, state);
			
			// This must come after the loader is assigned, because CountProtocols reads through
			// loader.Editor.
			lastProtocolsCount = CountProtocols();

			((IConnector)editor.GetObjectToRead().Object).GetDeviceObject();
			this.ethConnectorRef = ObjectRef.ToObjectRef(editor);
			this.monitoredEthConnectorsRefs = GetEthConnectorsRefsToMonitor(editor, adapter).ToArray();

			// This handler is removed in OnControlDisposed, not in Dispose, so it lives exactly as
			// long as the control.
			AP.Deps.ObjectMgr.ObjectModified += this.OnObjectModified;
			this.connectorEditorFrame.OnlineStateChanged+=OnConnectorEditorFrameOnlineStateChanged;
		}



		private static bool GetOnlineState(object @object)
		{
			var app = (@object as IHasOnlineMode)?.OnlineState.OnlineApplication;
			return app != Guid.Empty;
		}

		/// <summary>
		/// Yields the edited connector's reference first, then at most one more: the connector bind
		/// that follows it, when the factory finds one. The constructor's ToArray runs the iterator
		/// once, so the array holds one or two entries.
		/// </summary>
		private static IEnumerable<ObjectRef> GetEthConnectorsRefsToMonitor(IEditor editor, IDeviceAdapter adapter)
		{
			var factories = new Factories(adapter);
			var ethConnectorMeta = editor.GetObjectToRead();
			var ethConnectorBind = factories.EthConnectorBindFactory.GetEthConnectorBind(ethConnectorMeta);
			var ethConnectorRef = ObjectRef.ToObjectRef(ethConnectorMeta);
			yield return ethConnectorRef;
			var next = factories.EthConnectorsFactory.Create(ethConnectorMeta).GetNextEthConnectorBind(ethConnectorBind);
			if (next == null) yield break;
			var otherEthCnnRef = ObjectRef.ToObjectRef(next.MetaObject);
			yield return otherEthCnnRef;
		}
		private void OnConnectorEditorFrameOnlineStateChanged(object sender, EventArgs e)
		{

			// The sender is the frame raising the event, so the state is read from it rather than
			// from the stored field.
			var state = GetOnlineState(sender);
			if (ethConnectorControl!=null)
			{
				ethConnectorControl.OnlineState = state;
			}
		}
		#endregion

		#region IEditorPage3 Members
		public string PageName { get { return Evsatro.Resources.Strings.Eth0ConnectorParametersPage;  } }

		public Icon Icon {
			get{ return null; }
		}

		public Control Control {
			get{ return this.ethConnectorControl; }
		}
		#endregion

		#region IEditorPage Members
		public string PageIdentifier {
			get{ return "Eth0ConnectorEditor"; }
		}

		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			return false;
		}

		/// <summary>
		/// Only the position is passed on; the length is ignored.
		/// </summary>
		public bool CanSelect(long position, int length)
		{
			return this.loader.CanSelect(position);
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
			return;
		}

		/// <summary>
		/// Always reports position -1 with zero offset and length, whatever the form shows.
		/// </summary>
		public void GetSelection(out long lPosition, out short sOffset, out int nLength)
		{
			lPosition = -1;
			sOffset   = 0;
			nLength   = 0;
		}
	      
		public void Mark(long nPosition, int nLength, object tag)
		{
		}

		public void Reload()
		{
			using (TempCache.Start())
			{
				//DRIVE-2933
				//Aby wszelkie obiekty powiazane zostaly poprawnie araz przeladowane
				this.loader.Adapter.LoadDevices(this.loader.Editor.GetObjectToRead()).FirstOrDefault();
				// The loader reloads before the control so that the control redraws from refreshed
				// values.
				this.loader.Reload();
				this.ethConnectorControl.Reload();
			}
		}

		public void Save()
		{
			// Mirroring runs first so the copied addresses are included in what the loader saves.
			this.UpdateRedundantIpAddresses();
			this.loader.Save(createMessages: true);
		}

		public void Select(long nPosition, int nLength)
		{
			this.loader.Select(nPosition);
		}

		public void UnmarkAll(object tag)
		{
		}
		#endregion
		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only managed cleanup happens here; without a finalizer-driven path there is nothing
			// to release when disposing is false.
			if (!disposing) return;
			if (this.ethConnectorControl != null)
			{
				// Disposing the control raises its Disposed event, which also detaches
				// OnObjectModified.
				this.ethConnectorControl.Dispose();
				this.ethConnectorControl = null;
			}
			if (this.connectorEditorFrame!=null)
			{
				this.connectorEditorFrame.OnlineStateChanged -= OnConnectorEditorFrameOnlineStateChanged;
				this.connectorEditorFrame = null;
			}
		}
		#endregion

		#region UpdateRedundantIpAddresses
		private void UpdateRedundantIpAddresses()
		{
			// Nothing changes for non-redundant connectors or when PLC A's non-active address is
			// unset.
			if (!this.ethConnectorControl.IsRedundant) return;
			var ethConnectorBinding = this.ethConnectorControl.EthConnectorBinding;
			if (ethConnectorBinding.IpAddressNonActivePlcA == null) return;			
			switch (ethConnectorBinding.IpMethod)
			{
				// If IpAddress is X and PLC B's active address is Y, this sets A's non-active
				// address to X and B's non-active address to Y.
				case IpMethodEnum.FixedIP:							
					ethConnectorBinding.IpAddressNonActivePlcA = ethConnectorBinding.IpAddress;	
					ethConnectorBinding.IpAddressNonActivePlcB = ethConnectorBinding.IpAddressActivePlcB;
					break;
				// PLC B's active address takes the current address, and B's non-active address
				// copies A's non-active one.
				case IpMethodEnum.ExchangeIp:							
					ethConnectorBinding.IpAddressActivePlcB = ethConnectorBinding.IpAddress;	
					ethConnectorBinding.IpAddressNonActivePlcB = ethConnectorBinding.IpAddressNonActivePlcA;
					break;
				// ActiveIP and SimultaneousIp set only PLC B's active address; any other method changes
				// nothing.
				case IpMethodEnum.ActiveIP:
					ethConnectorBinding.IpAddressActivePlcB = ethConnectorBinding.IpAddress;	
					break;
				case IpMethodEnum.SimultaneousIp:
					ethConnectorBinding.IpAddressActivePlcB = ethConnectorBinding.IpAddress;	
					break;
				default:
					break;
			}
		}
		#endregion
		#region OnObjectModified
		private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
		{
			// Only the edited connector triggers a reload, not every monitored reference.
			if(this.ethConnectorRef != new ObjectRef(e.ProjectHandle, e.ObjectGuid)) return;

			// Changes made through this page's own editor are skipped, so the page's own saves do
			// not reload it.
			if (!ReferenceEquals(e.Editor, this.loader.Editor))
			{
				this.Reload();
			}
		}

		private void OnControlDisposed(object sender, EventArgs e)
		{
			this.ethConnectorControl.Disposed -= this.OnControlDisposed;

			AP.Deps.ObjectMgr.ObjectModified -= this.OnObjectModified;
		}

		private void OnChildObjectAddedOrRemoved(object sender, EventArgs e)
		{
			this.CheckProtocols();
		}
		#endregion

		#region Module Changes...
		private void CheckProtocols()
		{
			// With the same count nothing is revalidated; going from 2 to 3 sub-objects stores 3
			// and validates every field.
			var protocolsCount = this.CountProtocols();
			if (this.lastProtocolsCount != protocolsCount){

				this.lastProtocolsCount = protocolsCount;
				this.loader.ValidateAll();
			}
		}
		private int CountProtocols()
		{
			return this.loader.Editor.GetObjectToRead().SubObjectGuids.Length;
		}

		private bool IsChildOfMonitoredEthConnector(IPSChange change)
		{
			// A move counts when either its old or its new parent is monitored.
			var move = change as IPSMove;
			if (move != null)
				return this.IsMonitoredEthConnector(move.OldParentNode) || this.IsMonitoredEthConnector(move.NewParentNode);

			// Other changes are checked by the affected node's parent, and only for actions
			// ordered at or before Insert.
			if (change.Action <= PSChangeAction.Insert)
				return this.IsMonitoredEthConnector(change.AffectedNode.ParentNode);

			return false;
		}

		private bool IsMonitoredEthConnector(IPSNode node)
		{
			// A missing parent, as for a root node, is never monitored.
			if (node == null) return false;
			var objectRef = ObjectRef.ToObjectRef(node);
			return this.IsMonitoredEthConnector(objectRef);
		}
		private bool IsMonitoredEthConnector(ObjectRef objectRef)
		{
			return this.monitoredEthConnectorsRefs.Contains(objectRef);
		}
		#endregion
	}
}
