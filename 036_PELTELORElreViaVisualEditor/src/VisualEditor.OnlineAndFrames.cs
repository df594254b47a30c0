namespace PELTELOR.ElreVia.VisualEditor
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Windows.Forms;

	using PELTELOR.ElreVia.ApplicationObject;
	using PELTELOR.ElreVia.Controls.Common;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.LanguageModel;
	using PELTELOR.ElreVia.Core.Messages;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.Online;
	using PELTELOR.ElreVia.Core.OnlineHelp;
	using PELTELOR.ElreVia.Core.Views;
	using PELTELOR.ElreVia.DeviceObject;
	using PELTELOR.ElreVia.ImagePool;
	using PELTELOR.ElreVia.PropertyView;
	using PELTELOR.ElreVia.VisualElem;
	using PELTELOR.ElreVia.VisualElemRepository;
	using PELTELOR.ElreVia.VisualEditor.Frameselection;
	using PELTELOR.ElreVia.VisualObject;
	using PELTELOR.ElreVia.OnlineUI;
	using PELTELOR.ElreVia.ToolBox;

	public partial class VisualEditor : UserControl, IVisualEditor3, IEditorView, IPropertyViewModelProvider4, IHasOnlineMode2, IHasTagToolBoxItems,
		IGenericInterfaceExtensionProvider, IKeyHandlingView, IVisualElemListProvider, IHasAssociatedOnlineHelpTopic2, INotifyOnVisibilityChanged
	{
		#region Online

		/// <summary>
		/// Reaktion auf den Ablauf einer Zeitspanne in der Datenaustausch mit die Visu-Laufzeitsystem stattfindet
		/// </summary>
		private void OnMonitoringTick()
		{
			// Do login now (if login had been called during Init, but Online Application was not in the state run)
			if (_bLogoutOnNextMonitoringTick)
			{
				ApplicationState state = ApplicationState.Unknown;
				System.Guid appGuid = GetOnlineAppGuid();
				// The login is only retried when the application found for this visu is the one
				// the online state names, and it is online and running.
				if (appGuid != System.Guid.Empty && _onlineState.OnlineApplication == appGuid
					&& Common.IsApplicationOnline(appGuid, ref state)
					&& state == ApplicationState.Run)
				{
					// Clear the flag before AdaptOnlineMode so a reconnect in progress is not
					// treated as a pending retry by the timeout check below.
					_bLogoutOnNextMonitoringTick = false;
					AdaptOnlineMode(true);
				}
			}
			// Gives the deferred login about two seconds of ticks to see the application reach
			// Run; past that the editor falls back to offline mode and stops processing this tick.
			if (_bLogoutOnNextMonitoringTick && Utilities.TickCount - _lLogoutOnNextMonitoringTickStartTime > 2000)
			{
				_bLogoutOnNextMonitoringTick = false;
				ChangeToOfflineMode();
				return;
			}

			try
			{
				// Ticks are attached only after an online renderer exists, so a tick without one
				// points to a broken attach/detach order.
				Debug.Assert(_onlineRenderer != null);
				if (APEnvironment.Engine.Projects.PrimaryProject != null)
					_onlineRenderer.Invalidate(true);
			}
			catch (Exception ex)
			{
				APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, "Error during Updating the Visualisation:"));
				APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Information, ex.Message));
			}
		}

		private System.Guid GetOnlineAppGuid()
		{
			// Only the case where the object exists but no editable copy was built is handled
			// here; in every other case the result is Guid.Empty.
			if (APEnvironment.ObjectMgr.ExistsObject(_nProjectHandle, _objectGuid) && _objectCopy == null)
			{
				// metaobject exists, but initialisation failed, e.g. because device does not exist
				IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, _objectGuid);
				Debug.Assert(stub != null);
				if (stub.ParentObjectGuid != System.Guid.Empty)
				{
					stub = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, stub.ParentObjectGuid);
					// An application is returned only when the direct parent is an application
					// object; any other parent gives Guid.Empty.
					if (typeof(IApplicationObject).IsAssignableFrom(stub.ObjectType))
						return stub.ObjectGuid;
				}
				else
				{
					IProject prj = APEnvironment.Engine.Projects.PrimaryProject;
					if (prj == null)
						return System.Guid.Empty;
					// A visu without a parent lives in the pool, so the project's active
					// application is used.
					return prj.ActiveApplication;
				}
			}
			return System.Guid.Empty;
		}

		public void SetFirstInvalidation()
		{
			_bFirstInvalidation = true;
		}

		private void AdaptOnlineMode(bool bReconnect)
		{
			try
			{
				GetObjectToRead();
				ApplicationState state = ApplicationState.Unknown;
				System.Guid appGuid = GetOnlineAppGuid();
				// For a pool visualization (no parent object) the application chosen in the online
				// state overrides the one derived from the object tree.
				if (APEnvironment.ObjectMgr.GetMetaObjectStub(ProjectHandle, this.ObjectGuid).ParentObjectGuid == System.Guid.Empty)
					if (_onlineState.OnlineApplication != System.Guid.Empty)
						appGuid = _onlineState.OnlineApplication;
				// Valid only when an application is found, it matches any application already
				// chosen, it is online, and the visu can be instantiated in it.
				bool bVisuIsApplicationElementAndValid =
					(appGuid != System.Guid.Empty)
					&& ((_onlineState.OnlineApplication == System.Guid.Empty) ||
						(_onlineState.OnlineApplication == appGuid))
					&& Common.IsApplicationOnline(appGuid, ref state)
					&& IsInstantiatableVisualization();

				if(bVisuIsApplicationElementAndValid)
				{
					IBuildProperty3 buildProperty = null;
					//FirstInit         : _metaObject == null
					//OnlineChangeAction: _metaObject != null
					if(_metaObject != null)
					{
						buildProperty = _metaObject.GetProperty(APEnvironment.BuildPropertyTypeGuid) as IBuildProperty3;
					}
					else
					{
						buildProperty = (APEnvironment.ObjectMgr.GetObjectToRead(ProjectHandle, ObjectGuid).GetProperty(APEnvironment.BuildPropertyTypeGuid)) as IBuildProperty3;
					}
					// A visu excluded from the local build has no runtime counterpart, so it must
					// stay offline.
					if(buildProperty != null && buildProperty.ExcludeFromBuildLocal)
					{
						bVisuIsApplicationElementAndValid = false;
					}
				}

				// Non-short-circuit & evaluates both sides; the result is the same as &&, since
				// the flag is only true when appGuid is already non-empty.
				if (appGuid != System.Guid.Empty & bVisuIsApplicationElementAndValid)
				{
					// The visibility helper may postpone the switch, for example while the editor
					// is hidden; the call returns here and nothing is recreated yet.
					if (_onlineVisiblityInfo.DelayAdaptOnlineMode(bReconnect))
						return;

					// A renderer bound to another application, or one that has dropped offline,
					// cannot be reused, so it is disposed and rebuilt for appGuid.
					if (_onlineRenderer != null)
						if (_onlineRenderer.ApplicationGuid != appGuid || !_onlineRenderer.Online)
						{
							_onlineRenderer.Dispose();
							_onlineRenderer = null;
						}
					if (_onlineRenderer == null)
					{
						_onlineRenderer = new OnlineRenderer(appGuid, this);
						// The new renderer takes over the offline drawing mode so switching modes
						// does not change how elements look.
						_onlineRenderer.SemiTransparentDrawing = _offlineRenderer.SemiTransparentDrawing;
					}
				}

				if (bVisuIsApplicationElementAndValid)
				{
					// Login runs only when not yet online, or when a reconnect is forced after an
					// online change.
					if (_onlineRenderer != null && (!_onlineStateInfo.Online || bReconnect))
					{
						try
						{
							// Pending in-place edits are closed before monitoring replaces the
							// offline display.
							CloseEdit();

							_onlineRenderer.Login();
							// Login can trigger a full reset to offline mode, which nulls
							// _onlineRenderer; continuing here would dereference null and attach
							// the timer for a dead connection.
							if (_onlineRenderer == null)
								return; // visualization could not be opened online, e.g. because of connection problems, so everything was reset in the meantime

							// The error handler and monitoring timer are attached only after a
							// successful login, so a failed login leaves no tick running.
							_onlineRenderer.VisualizationError += OnVisuConnectionError;

							int nCycleTime = DeriveUpdateRate();
							s_scheduler.AttachToTimer(nCycleTime, OnMonitoringTick);

							_onlineStateInfo.Online = true;
							// Selection is cleared because elements cannot be edited while
							// monitoring.
							CurrentVisualElemList.SelectAll(false);
						}
						catch (ClientRegistrationFailedException e)
						{
							APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, e.Message));
						}
						this.Invalidate();
					}
				}
				else
				{
					// no application set or online mode can't switched
					ChangeToOfflineMode();
				}
			}
			catch (Exception ex)
			{
				APEnvironment.MessageStorage.AddMessage(new VisualMessageCategory(), new VisualMessage(Severity.Error, ex.Message));
			}
		}

		private int DeriveUpdateRate()
		{
			int nCycleTime = MONITORING_UPDATE_TIME_MS;
			Guid devGuid = Guid.Empty;
			IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(APEnvironment.Engine.Projects.PrimaryProject.Handle, _onlineRenderer.ApplicationGuid);
			// Walks up parents until a device object is found; the loop stops at the root, and the
			// application itself may already be the device.
			while (!typeof(IDeviceObject).IsAssignableFrom((stub.ObjectType))) //App may already be device object
			{
				if (stub.ParentObjectGuid != Guid.Empty)
					stub = APEnvironment.ObjectMgr.GetMetaObjectStub(stub.ProjectHandle, stub.ParentObjectGuid);
				else
					break;
			}
			// If no device is found up the chain, devGuid stays empty and the lookup below fails
			// into the default.
			if (typeof(IDeviceObject).IsAssignableFrom((stub.ObjectType)))
				devGuid = stub.ObjectGuid;

			try
			{
				IDeviceObject dev = APEnvironment.ObjectMgr.GetObjectToRead(APEnvironment.Engine.Projects.PrimaryProject.Handle, devGuid).Object as IDeviceObject;
				if (dev != null && dev.CommunicationSettings is ICommunicationSettings4)
				{
					int devInterval = (dev.CommunicationSettings as ICommunicationSettings4).MonitoringIntervalMsec;
					// The device interval is taken only within 10..1000 ms and in steps of 10; for
					// example 250 is used, while 5 or 1005 fall back to MONITORING_UPDATE_TIME_MS.
					if (devInterval >= 10 && devInterval <= 1000 && devInterval % 10 == 0)
						nCycleTime = devInterval;
				}
			}
			catch
			{
				//use default
			}
			return nCycleTime;
		}

		/// <summary>
		/// Gibt an, ob die Visu eine geeignete VisualManager Objekt enthaelt. Dieses ist fuer die Erstellung
		/// eines Laufzeitobjekts aus der Visu noetig.
		/// </summary>
		/// <param name="appGuid">Zu untersuchende Anwendung</param>
		/// <returns>true gdw ein VisualManager Objekt vorhanden ist.</returns>
		internal bool ContainsVisualManagerObject(System.Guid appGuid)
		{
			IMetaObjectStub appStub = APEnvironment.ObjectMgr.GetMetaObjectStub(APEnvironment.Engine.Projects.PrimaryProject.Handle, appGuid);
			// Only direct children of the application are searched, not deeper descendants.
			foreach (System.Guid descendantGuid in appStub.SubObjectGuids)
			{
				IMetaObjectStub visuStub = APEnvironment.ObjectMgr.GetMetaObjectStub(appStub.ProjectHandle, descendantGuid);
				if (typeof(IVisualManagerObject).IsAssignableFrom(visuStub.ObjectType))
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Methods
		#region deklaration

		#region Paint
		internal void OnVisualElementChanged(object sender, VisualElementChangedEventArgs e)
		{
			IVisualElem elem = sender as IVisualElem;
			// A null sender means the change is not tied to one element, so all cached paint data
			// and styles are dropped.
			if(elem != null)
			{
				_offlineRenderer.InvalidatePaintCache(elem);
				ScaledElementProperties.InvalidateElement(elem);
			}
			else
			{
				_offlineRenderer.InvalidatePaintCacheAndStyles();
			}
			Invalidate();
		}

		private void AttachToElementChanges()
		{
			IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
			flatList.Initialize(this.CurrentVisualElemList);
			// The flat wrapper also yields elements nested in groups, so every element gets
			// attached, not only top-level ones.
			foreach(IVisualElem elem in flatList)
			{
				AttachToElement(elem);
			}
		}

		private void DetachFromElementChanges()
		{
			IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
			flatList.Initialize(this.CurrentVisualElemList);
			foreach(IVisualElem elem in flatList)
			{
				DetachFromElement(elem);
			}
		}
		#endregion

		#region NotifyManager

		/// <summary>
		/// Ermittelt fuer jedes Element, ob es statisch ist, und speichert das Ergebnis in einem Marker-Member des Elements.
		/// </summary>
		private void SaveStaticElementMembers()
		{
			// The marker member name is fixed; other code looks up static elements by this exact
			// name.
			string strMemberName = "__StaticElementMember"; //fest vorgegebene Marker, falls static ElemMemb in Visu
			IFlatVisualElementList flatList = APEnvironment.CreateFlatVisualElementWrapper();
			flatList.Initialize(this.CurrentVisualElemList);
			IVisualElementPainter3 painter = APEnvironment.CreateGeneratedAssemblyBasedOfflinePainter();
			painter.Initialize(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
			bool bIsStaticElement = true;		// wird innerhalb Schleife gesetzt
			foreach (IVisualElem elem in flatList)
			{
				if (elem is IVisualElem8)
				{
					// The painter reports whether drawing depends on variables; the static flag is
					// then narrowed by input handling, member expressions and access rights.
					painter.DrawElement(elem, true, null, ByteOrder.LittleEndian, out bIsStaticElement);
					bIsStaticElement = bIsStaticElement && elem.InputConfiguration.ComplexInputs.Length == 0
						&& elem.InputConfiguration.InputEvents.Length == 0 && !elem.InputConfiguration.StandardInputhandling;
					if (bIsStaticElement)
					{
						foreach (IVisualElemMember memb in (elem as IVisualElem8).MemberList)
						{
							// Any member bound to an expression can change at runtime, so the
							// element is not static.
							if (memb.Value is IConstantWithOptionalExpression && !string.IsNullOrEmpty((memb.Value as IConstantWithOptionalExpression).Expression))
							{
								bIsStaticElement = false;
							}
						}
					}
					IVisualElem14 iElem14 = elem as IVisualElem14;
					if (iElem14 != null && iElem14.UserMgmtAccesRights != null && iElem14.UserMgmtAccesRights.Count > 0)
					{
						bIsStaticElement = false;
					}
					// Passing the flag as the third argument matters; the member may only be
					// created or returned for static elements, so elemMember can be null.
					IVisualElemMember elemMember = (elem as IVisualElem8).GetVisualElemMember(strMemberName, true, bIsStaticElement);
					if (elemMember != null)
						elemMember.Value = bIsStaticElement;
				}
			}
		}

		private bool IsExcludedFromBuild()
		{
			return APEnvironment.LanguageModelMgr.IsExcludedFromBuild(ProjectHandle, ObjectGuid);
		}

		#endregion // NotifyManager

		/// <summary>
		/// Laesst den Online-Status der Visu auswaehlen.
		/// </summary>
		/// <param name="uiServices">Bereitstellung der benoetigten Dienste für die Dialoge</param>
		/// <param name="onlineState">Liefert status für die Onlineverbindung</param>
		/// <returns></returns>
		public bool SelectOnlineState(IOnlineUIServices uiServices, out PELTELOR.ElreVia.OnlineUI.OnlineState onlineState)
		{
			if (uiServices == null) throw new ArgumentNullException("uiServices");

			int primaryProjectHandle = APEnvironment.Engine.Projects.PrimaryProject != null ? APEnvironment.Engine.Projects.PrimaryProject.Handle : -1;
			// Pool visus in the primary project defer to the shared online-state dialog; all
			// others get a preset state without showing it.
			if (APEnvironment.ObjectMgr.GetMetaObjectStub(ProjectHandle, ObjectGuid).ParentObjectGuid == System.Guid.Empty
				&& _nProjectHandle == primaryProjectHandle && IsInstantiatableVisualization() && !IsExcludedFromBuild())
			{
				return uiServices.SelectOnlineState(this.Editor.ProjectHandle, this.Editor.ObjectGuid, out onlineState);
			}
			else
			{
				try
				{
					// The flag is reset in finally so an exception in the lookups cannot leave it
					// set.
					_duringSelectOnlineState = true;
					ApplicationState state = ApplicationState.Unknown;
					System.Guid appGuid = GetOnlineAppGuid();
					if (appGuid != System.Guid.Empty && _nProjectHandle == primaryProjectHandle)
						if (Common.IsApplicationOnline(appGuid, ref state) && IsInstantiatableVisualization() && !IsExcludedFromBuild())
						{
							OnlineState dummy = new OnlineState();
							dummy.OnlineApplication = appGuid; // VisuApplication ist im selben Projekt, nur UI waehlen lassen
							dummy.InstancePath = null;
							onlineState = dummy;
						}
						else
						{
							OnlineState dummy = new OnlineState();
							// An empty application makes the UI list all applications instead of
							// preselecting one.
							dummy.OnlineApplication = System.Guid.Empty; // alle UI Anwendungen anzeigen, nicht mit leerem Dummy vorwaehlen 
							dummy.InstancePath = null;
							onlineState = dummy;
						}
					else
					{
						OnlineState dummy = new OnlineState();
						dummy.OnlineApplication = System.Guid.Empty; // alle UI Anwendungen anzeigen, nicht mit leerem Dummy vorwaehlen 
						dummy.InstancePath = null;
						onlineState = dummy;
					}
					// This branch always reports success, even when no application could be
					// determined.
					return true;
				}
				finally
				{
					_duringSelectOnlineState = false;
				}
			}
		}

		/// <summary>
		/// Shows if the editor returns True to the selectOnlineState-Function and return issnt called
		/// </summary>
		/// <returns></returns>
		public bool NotifyOnly()
		{
			return true;
		}

		/// <summary>
		/// Find out, if the visualization is instantiatable, i.f. it is defined in an application
		/// and has a visualization manager
		/// </summary>
		/// <returns></returns>
		private bool IsInstantiatableVisualization()
		{
			// if there is no meta object or if its parent contains no visualization manager the visu is instantiatable
			if (_metaObject == null || (_metaObject.ParentObjectGuid != System.Guid.Empty &&
				!ContainsVisualManagerObject(_metaObject.ParentObjectGuid)))
			{
				return true;
			}
			VisualizationInstantiationHelper instantiator = new VisualizationInstantiationHelper(_metaObject);
			return instantiator.IsInstantiatable();
		}

		/// <summary>
		/// Gibt an, ob es sich um eine App-Pool-Visualisierung handelt
		/// </summary>
		/// <returns></returns>
		private bool IsPoolVisualization()
		{
			if(_metaObject != null)
			{
				return _metaObject.ParentObjectGuid == System.Guid.Empty;
			}
			else
			{
				return APEnvironment.ObjectMgr.GetMetaObjectStub(ProjectHandle, ObjectGuid).ParentObjectGuid == System.Guid.Empty;
			}
		}

		/// <summary>
		/// Online Status der Visu, ohne eine gesetzte Application z.B. aufgrund einer Schnittstellen-Onlineverbindung
		/// entspricht dies dem Offline-Modus
		/// </summary>
		public PELTELOR.ElreVia.OnlineUI.OnlineState OnlineState
		{
			get { return _onlineState; }
			set
			{
				// Only an empty application, a pool visu, or the visu's own application is
				// accepted; any other value is silently ignored.
				if (value.OnlineApplication == System.Guid.Empty || IsPoolVisualization() || GetOnlineAppGuid() == value.OnlineApplication)
				{ // nur bestehende Applications zulassen
					_onlineState = value;
					// AdaptOnlineMode is skipped until the window handle exists, since it
					// invalidates and attaches to the control.
					if (this.IsHandleCreated)
						AdaptOnlineMode(false);
					APEnvironment.Engine.Frame.UpdateCaption(this);
				}
			}
		}

		/// <summary>
		/// Prueft, ob genau ein Rahmen selektiert ist
		/// </summary>
		/// <returns>true gdw genau ein Rahmen selektiert ist</returns>
		internal bool CheckFrameCommandsEnabledState()
		{
			IVisualElem[] arrCurrElems = this.CurrentVisualElemList.SelectedElements;
			return arrCurrElems.Length == 1 && arrCurrElems[0] is IVisualElem6 && arrCurrElems[0].IsFrame;
		}


		/// <summary>
		/// Resizes the frame to the size of the largest selected visualization
		/// </summary>
		/// <param name="fse">Instance of the frame dialog in order to access the selected visualization</param>
		/// <param name="elem6">the frame that should change its size</param>
		internal void PerformResizeOfFrame(Frameselection.FrameSelectionEditor fse, IVisualElem6 elem6)
		{
			Size sizeFrame = Size.Empty;

			// Resizing is done only for frames that have the isotropic member.
			if (elem6.GetVisualElemMember(ISOTROPIC_TYPE) != null)
			{
				IVisualObjectSearchAlgorithms3 search = APEnvironment.CreateCachingVisualizationAlgorithmHelper();
				foreach (IVisualFrameReference vfr in fse.SelectedVisualizations)
				{
					int nProjHandle;
					Guid guid;
					if (search.FindVisualization(vfr.ReferencedVisualization, _metaObject.ProjectHandle, _metaObject.ParentObjectGuid, out nProjHandle, out guid))
					{
						IMetaObject metaObj = APEnvironment.ObjectMgr.GetObjectToRead(nProjHandle, guid);
						System.Diagnostics.Debug.Assert(metaObj.Object is IVisualObject);
						IVisualObject vo = metaObj.Object as IVisualObject;
						// Size.Empty marks "nothing found yet"; for example selections of 200x100
						// and 150x300 give 200x300.
						if (sizeFrame == Size.Empty)
							sizeFrame = vo.Size;
						else
						{
							Size sizeNew = vo.Size;
							sizeFrame = new Size(Math.Max(sizeFrame.Width, sizeNew.Width), Math.Max(sizeFrame.Height, sizeNew.Height));
						}
					}
				}
				// If none of the selected visus can be found, the frame keeps its size.
				if (sizeFrame != Size.Empty)
				{
					int nMinSize = 4;
					Rectangle rectFrame = Rectangle.Empty;
					if (elem6 is IVisualElem13)
						(elem6 as IVisualElem13).GetRect(ref rectFrame, false, true, true);
					else
						elem6.GetRect(ref rectFrame, false, true);
					// The lower-right corner is moved so the frame keeps its top-left position; a
					// 4-pixel minimum size is passed to the action.
					Point ptFrame = new Point(rectFrame.X + rectFrame.Width, rectFrame.Y + rectFrame.Height);
					Point ptFrameNew = new Point(rectFrame.X + sizeFrame.Width, rectFrame.Y + sizeFrame.Height);
					IUndoableAction[] actionsMovePoint = new IUndoableAction[1];
					ModifyPointVisualElemAction actionMovePoint = new ModifyPointVisualElemAction(
						this, elem6.Id, ptFrame, ptFrameNew, nMinSize,
						new Point(ptFrame.X, ptFrame.Y),
						PELTELOR.ElreVia.VisualElem.ModifyPointAction.Resize);
					// Redo is applied here, and PerformUndoActions is then called with false so
					// the action is recorded without running it a second time.
					actionMovePoint.Redo();	//liefert Aenderungen im Model und nicht nur im Dialog
					actionsMovePoint[0] = actionMovePoint;
					PerformUndoActions(actionsMovePoint, false);
					this.UpdatePropertyView();
					this.Invalidate();
				}
			}
		}


		/// <summary>
		/// Tests if any of the given vars is a variable to parameterize.
		/// Function block interfaces and VIP interfaces are allowed to do so.
		/// </summary>
		/// <param name="vars">Current variables</param>
		/// <returns>True if variables of the types Parameter or VIP containing children are assigned</returns>
		private bool ContainsVariablesToParameterize(IVisualInterfaceVariable[] vars)
		{
			foreach (IVisualInterfaceVariable var in vars)
			{
				if (var.VariableType == Operator.INTERNAL_INTERFACE_CHILD_VARIABLE ||
					var.VariableType == Operator.INTERNAL_INTERFACE_CHILD_STRUCTURE)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Opens the frame selection for the single selected frame element
		/// </summary>
		internal void ExecuteFrameSelection(bool bFromInit)
		{
			IVisualElem[] arrCurrElems = this.CurrentVisualElemList.SelectedElements;
			if (!(arrCurrElems.Length == 1 && arrCurrElems[0].IsFrame))
				throw new InvalidOperationException(Strings.SingleSelectedFrameNecessary);
			IVisualElem6 elem6 = arrCurrElems[0] as IVisualElem6;
			if (elem6 == null)
				throw new InvalidOperationException("Implementation of IVisualElem6 necessary");

			// Get information from the frame
			IVisualFrameInfo fi = elem6.FrameInformation;
			Debug.Assert(fi != null);

			// From init with references already present, only the parameter dialog for a single
			// contained visu is offered; the selection dialog is skipped.
			if (fi.ContainedVisualizations.Length != 0 && bFromInit)
			// There is one or more VIsualizations in the frame and the call is from init
			{
				if (fi.ContainedVisualizations.Length == 1)
				{
					try
					{
						// Try to find the visualization referenced in the frame
						IVisualObjectSearchAlgorithms2 search = APEnvironment.CreateVisualizationAlgorithmHelper();
						System.Guid visuObjectGuid = Guid.Empty;
						int targetProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
						if (search.FindVisualization(fi.ContainedVisualizations[0], _metaObject.ProjectHandle, _metaObject.ParentObjectGuid, out targetProjectHandle, out visuObjectGuid))
						{
							IMetaObjectStub visu = APEnvironment.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
							IVisualInterfaceService visuInterfaceService = APEnvironment.CreateVisualInterfaceService();
							IVisualObject vo = APEnvironment.ObjectMgr.GetObjectToRead(targetProjectHandle, visuObjectGuid).Object as IVisualObject;
							visuInterfaceService.Initialize(vo);
							IVisualInterfaceVariable[] arrVisuInterfaceVars = visuInterfaceService.GetVariables(GetVariablesRequest.OnlyDirectChilds);
							// If the interface contains a variable to parameterize we should offer the user some options
							if (arrVisuInterfaceVars.Length != 0 && ContainsVariablesToParameterize(arrVisuInterfaceVars))
							{
								using (UpdateFrameParametersDialog sd = new UpdateFrameParametersDialog(targetProjectHandle, visuObjectGuid, false, visu, elem6))
								{
									// Position the dialog
									Guid dialogPositionGuid = new Guid("{CFDA47B4-32C3-4786-88CD-EAC308A810F3}");
									DialogHelper.RestoreStateWithPosition(sd, dialogPositionGuid);
									sd.ShowDialog(APEnvironment.FrameForm);
									DialogHelper.StoreState(sd, dialogPositionGuid);
								}
							}
						}
					}
					catch (UpdateFrameParametersNothingToDoException)
					{
						// Cancel
					}
				}
				return;
			}

			// The call was not from init or there was no visualization reference yet
			// Create dialog
			FrameSelectionEditor fse = new FrameSelectionEditor(_metaObject.ProjectHandle, _metaObject.ObjectGuid, Utilities.GetFrameReferenceObjects(fi), elem6.ElementName.Equals("Reference"));
			Guid identGuid = new Guid("{F4D34BA8-2144-4573-B05B-FEC5EC68E741}");
			DialogHelper.RestoreStateWithPosition(fse, identGuid);
			if (fse.ShowDialog(this) == DialogResult.OK)
			{
				DialogHelper.StoreState(fse, identGuid);
				// If the object cannot be opened for editing, the dialog result is dropped without
				// a change.
				if (this.GetObjectToModify() == null)
					return;

				PerformUndoActions(new IUndoableAction[] { new ChangeFrameReferencesAction(this, elem6.Id, fse.SelectedVisualizations) }, true);
				// Tab controls are not resized to the largest visu; resizing happens only when
				// called from init.
				if (!elem6.TypeName.Equals("VisuFbTabControl") & bFromInit)
					PerformResizeOfFrame(fse, elem6);

				if (elem6.ElementName.Equals("TabControl"))
				{
					//In case addition or deletion of references
					if (bFromInit)
						Reload(); //needed to recreate TabPage-Rects
					OnVisualElementChanged(elem6, null);
					this.UpdatePropertyView();
					this.Invalidate();
				}
			}
		}


		/// <summary>
		/// Opens the input assistant for choosing an image for the single selected image element
		/// </summary>
		internal void ExecuteChooseImage()
		{
			IVisualElem[] arrCurrElems = this.CurrentVisualElemList.SelectedElements;
			if (!(arrCurrElems.Length == 1 && arrCurrElems[0].ElementName == "Image"))
				throw new InvalidOperationException(Strings.SingleSelectedImageNecessary);
			IVisualElem6 elem6 = arrCurrElems[0] as IVisualElem6;
			if (elem6 == null)
				throw new InvalidOperationException("Implementation of IVisualElem6 necessary");

			// if a expression for m_stStaticID is defined in the element
			// the input assistance should not be called 
			if (elem6 is IVisualElem8)
			{
				// A set static ID, even one from an expression, blocks the image picker so it
				// cannot overwrite the binding.
				IVisualElemMember elemMember = (elem6 as IVisualElem8).GetVisualElemMember("m_stStaticID", false, null);
				if (elemMember != null && !String.IsNullOrEmpty(elemMember.Value.ToString()))
					return;
			}

			string strImageID;
			IImagePoolInputAssistantHelper iaHelper = APEnvironment.CreateInputAssistantImagePoolTreeTableViewEditor();
			iaHelper.Initialize(_metaObject.ProjectHandle, _metaObject.ObjectGuid);
			strImageID = iaHelper.OpenImagePoolInputAssistantDialog(null, this, string.Empty);

			// An empty result means the picker was cancelled, so the element is left unchanged.
			if (!string.IsNullOrEmpty(strImageID))
				SetImageRect(strImageID, elem6);
		}


		/// <summary>
		/// Groupiert die ausgewaehlten Elemente
		/// </summary>
		internal void GroupSelectedElements()
		{
			List<System.Guid> arrElemsToGroup = new List<Guid>();
			foreach (IVisualElem elem in this.CurrentVisualElemList.SelectedElements)
				arrElemsToGroup.Add(elem.Identification);

			// Switched before taking UniqueId so the group gets an ID in the non-compact form.
			SetUseNonCompactElementId();
			int nGroupID = this.UniqueId;
			PerformUndoActions(new IUndoableAction[] { new GroupSelectedElementsAction(this, arrElemsToGroup.ToArray(), nGroupID) }, true);
			this.Invalidate();
		}

		/// <summary>
		/// Loest die ausgewaehlten Gruppierungen auf
		/// </summary>
		internal void UngroupSelectedGroups()
		{
			List<IVisualElem> arrGroupElems = new List<IVisualElem>();
			// Alle ausgewaehlten Gruppen ermitteln
			foreach (IVisualElem elem in this.CurrentVisualElemList.SelectedElements)
			{
				// Only selected groups are collected; if none are selected, the ungroup action is
				// still run with an empty array.
				if (Utilities.IsGroupElement(elem))
					arrGroupElems.Add(elem);
			}

			PerformUndoActions(new IUndoableAction[] { new UngroupSelectedGroupsAction(this, arrGroupElems.ToArray()) }, true);
			this.Invalidate();
		}

		/// <summary>
		/// Checks if the element is contained in the group element  
		/// The library funcblock is only possible if the location is in the correct group
		/// </summary>
		/// <param name="elemGroup">The group that should be checked</param>
		/// <param name="elemToInsert">The current element</param>
		/// <param name="bIsInGroup">True if element is in group and group is correct</param>
		private void IsInGroupLocation(Rectangle surrRect, IVisualElem elemGroup, IVisualElem elemToInsert,
			out bool bIsInGroup, out Guid ident, out bool alreadyContained)
		{
			// The out values are reset first so the recursive search can only raise them to true
			// or set an ident.
			bIsInGroup = false;
			ident = Guid.Empty;
			alreadyContained = false;
			IsInGroupLocationRecursive(surrRect, elemGroup, elemToInsert, ref bIsInGroup, ref ident, ref alreadyContained);
		}
		#endregion
		#endregion
	}
}
