/*
 * Shared base for the EtherCat connector editors. It stores the hosting frame and connector id,
 * resolves the host device and the master connector through the frame, and tells whether an
 * application below the host is logged in. Pages, Reload and Save are empty defaults, and the
 * login and logout handlers are no-op hooks for subclasses to override. Assigning
 * ConnectorEditorFrame subscribes these handlers to the online manager. The frame and ConnectorId
 * must be set before calling GetHost, OnlineState or GetConnectorMaster.
 */
using System;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.OnlineUI;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// Common base of the EtherCat connector editors.
	/// </summary>
	internal class EthercatBaseEditor : IConnectorEditor, IBaseDeviceEditor
	{
		private IConnectorEditorFrame _ParentFrame;
		private int _ConnectorId;
		private XMLFileHelper _helper;

		/// <summary>
		/// The frame hosting this editor. Setting it registers for login and logout events,
		/// setting null unregisters them.
		/// </summary>
		public IConnectorEditorFrame ConnectorEditorFrame
		{
			get
			{
				return _ParentFrame;
			}
			set
			{
				// A null frame removes both handlers and returns before the assignment, so
				// _ParentFrame is left unchanged.
				if (value == null)
				{
					Evsatro.CYTATRO.AP.Deps.OnlineMgr.AfterApplicationLogin -= new AfterApplicationLoginEventHandler(OnlineMgr_AfterApplicationLogin);
					Evsatro.CYTATRO.AP.Deps.OnlineMgr.AfterApplicationLogout -= new AfterApplicationLogoutEventHandler(OnlineMgr_AfterApplicationLogout);
					return;
				}
				_ParentFrame = value;
				Evsatro.CYTATRO.AP.Deps.OnlineMgr.AfterApplicationLogin += new AfterApplicationLoginEventHandler(OnlineMgr_AfterApplicationLogin);
				Evsatro.CYTATRO.AP.Deps.OnlineMgr.AfterApplicationLogout += new AfterApplicationLogoutEventHandler(OnlineMgr_AfterApplicationLogout);
			}
		}

		public int ConnectorId
		{
			get
			{
				return _ConnectorId;
			}
			set
			{
				_ConnectorId = value;
			}
		}

		public HideParameterDelegate GetParameterFilter()
		{
			return null;
		}

		public bool HideGenericEditor
		{
			get
			{
				return true;
			}
		}

		public virtual IEditorPage[] Pages
		{
			get
			{
				return new IEditorPage[0];
			}
		}

		public virtual void Reload()
		{
		}

		public virtual void Save(bool bCommit)
		{
		}

		/// <summary>
		/// True if an application below the host device is logged in.
		/// </summary>
		internal bool IsOnline
		{
			get
			{
				return OnlineState.OnlineApplication != Guid.Empty;
			}
		}

		/// <summary>
		/// Looks for a logged in application below the host device.
		/// </summary>
		internal OnlineState OnlineState
		{
			get
			{
				// Searches two levels below the host device: each direct child object, then that
				// child's sub-objects whose type implements IApplicationObject. The first one the
				// online manager reports as logged in is returned. Any exception, or no match,
				// yields default(OnlineState).
				try
				{
					IMetaObject host = GetHost();
					IDeviceObject device = host == null ? null : host.Object as IDeviceObject;
					if (device != null && device.MetaObject != null)
					{
						foreach (Guid childGuid in device.MetaObject.SubObjectGuids)
						{
							IMetaObjectStub child = Evsatro.CYTATRO.AP.Deps.ObjectMgr.GetMetaObjectStub(device.MetaObject.ProjectHandle, childGuid);
							if (child == null)
								continue;

							foreach (Guid appGuid in child.SubObjectGuids)
							{
								IMetaObjectStub app = Evsatro.CYTATRO.AP.Deps.ObjectMgr.GetMetaObjectStub(device.MetaObject.ProjectHandle, appGuid);
								if (app == null || !typeof(IApplicationObject).IsAssignableFrom(app.ObjectType))
									continue;

								IOnlineApplication onlineApp = Evsatro.CYTATRO.AP.Deps.OnlineMgr.GetApplication(appGuid);
								if (onlineApp != null && onlineApp.IsLoggedIn)
								{
									OnlineState state = new OnlineState();
									state.OnlineApplication = appGuid;
									return state;
								}
							}
						}
					}
				}
				catch
				{
				}
				return default(OnlineState);
			}
		}

		/// <summary>
		/// Returns the meta object of the device hosting this connector.
		/// </summary>
		internal IMetaObject GetHost()
		{
			// Each missing link makes the result null, whether it is the frame, an IConnector3
			// connector, the host device or its meta object.
			if (ConnectorEditorFrame == null)
				return null;

			IConnector3 connector = ConnectorEditorFrame.GetConnector(ConnectorId, false) as IConnector3;
			if (connector == null)
				return null;

			IDeviceObject device = connector.GetHost();
			if (device == null || device.MetaObject == null)
				return null;

			return device.MetaObject;
		}

		/// <summary>
		/// Called through the OnlineMgr subscriptions made in the ConnectorEditorFrame setter; the
		/// base does nothing on login or logout.
		/// </summary>
		internal virtual void OnlineMgr_AfterApplicationLogin(object sender, OnlineEventArgs e)
		{
		}

		internal virtual void OnlineMgr_AfterApplicationLogout(object sender, OnlineEventArgs e)
		{
		}

		public XMLFileHelper XmlHelper
		{
			get
			{
				return _helper;
			}
			set
			{
				_helper = value;
			}
		}

		/// <summary>
		/// Walks up the parents of this connector and returns the first EtherCat master connector.
		/// </summary>
		internal IConnector GetConnectorMaster()
		{
			// Needs ConnectorEditorFrame to be set. The walk starts at the connector's IIoProvider
			// parent, so the connector itself is never returned, even if it is a master.
			IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, false);
			if (connector == null)
				return null;

			// Climbs the provider chain to the first connector whose ModuleType is the master
			// type; running out of parents gives null.
			for (IIoProvider provider = (connector as IIoProvider).Parent; provider != null; provider = provider.Parent)
			{
				IConnector parentConnector = provider as IConnector;
				if (parentConnector != null && parentConnector.ModuleType == Evsatro.CYTATRO.ETCConstants.MASTER_TYPE)
					return parentConnector;
			}
			return null;
		}
	}
}
