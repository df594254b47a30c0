/*
 * Serves as the serial-port editor page for a connector. Reload fills a ComPageControl from the
 * connector's parameters, and Save copies the control's values back into them. A change in the
 * control either saves through the owning editor or, when nothing can be modified, reloads the
 * control from the read-only object. Object-manager changes with no editor attached trigger a
 * reload when they hit the same explicit connector. The advanced dialog and baud rate changes
 * write straight into a modifiable copy from the object manager and commit it with SetObject. The
 * _loading and _isReloading flags tie ControlUpdated and Reload together.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;
using System.Drawing;
using Evsatro.Forms.ModulePages.ComConnector;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.ComConnector
{
	[TypeGuid("2a0151e4-bca3-44ac-afcc-1e034d6f99c7")]

	public class ComConnectorPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
	{
		/// <summary>
		/// Shared by every instance and filled on first use through the OEMCustomization property;
		/// HasModbusSerial reads its ModbusSerialId list.
		/// </summary>
		private static OEMCustomization oemCustomization;
		
		IConnectorEditor _editor;
		ComPageControl _control;

		/// <summary>
		/// Last connector this page worked with. Reload, Save, ShowAdvanced and the baud rate
		/// handler each overwrite it, and ObjectMgr_ObjectModified does nothing while it is still
		/// null.
		/// </summary>
		private IConnector _connector;

		/// <summary>
		/// True only while Reload fills the control, so ControlUpdated ignores any OnChange raised
		/// by the setup calls in that window.
		/// </summary>
		private bool _loading;
		/// <summary>
		/// Set by ControlUpdated when the editor has no modifiable object. The next Reload then
		/// calls _control.Reload instead of the Setup methods and clears the flag.
		/// </summary>
		private bool _isReloading;

		public ComConnectorPage(IConnectorEditor editor)
		{
			_editor = editor;

			_control = new ComPageControl();
			_control.OnChange += new EventHandler(ControlUpdated);
			_control.OnAdvanced += new EventHandler(ShowAdvanced);
			_control.OnCmbBaudRate_SelectedValueChanged += OnCmbBaudRate_ValueChanged;

			// The subscription is to a shared object manager, so it outlives the page's control.
			// It is removed only by ObjectMgr_ObjectModified, on the first event after the control
			// is disposed.
			SystemInstances.ObjectMgr.ObjectModified += ObjectMgr_ObjectModified;
		}

		public Control Control 
		{
			get { return _control; }
		}

		public Icon Icon 
		{ 
			get 
			{
				return null;
			}
		}

		public string PageIdentifier
		{
			get { return "ComConnectorEditor"; }
		}

		public string PageName 
		{
			get { return Strings.ComConnectorParametersPage; }
		}

		#region IConnectorConfigPage Members

		public void Reload(IConnector connector)
		{
			_loading = true;
			// Save uses the same ids, so a value read here from id N is written back to id N.
			int parameterTypeID = 1;
			int parameterDataBitsID = 4;
			int parameterBaudrateID = 2;
			int parameterStopBitsID = 5;
			int parameterParityID = 3;
			int parameterModeID = 7;

			IParameter parameterType = ParameterHelper.GetConnectorParameter(parameterTypeID, connector);
			IParameter parameterDataBits = ParameterHelper.GetConnectorParameter(parameterDataBitsID, connector);
			IParameter parameterBaudrate = ParameterHelper.GetConnectorParameter(parameterBaudrateID, connector);
			IParameter parameterStopBits = ParameterHelper.GetConnectorParameter(parameterStopBitsID, connector);
			IParameter parameterParity = ParameterHelper.GetConnectorParameter(parameterParityID, connector);
			IParameter parameterMode = ParameterHelper.GetConnectorParameter(parameterModeID, connector);

			// Two paths: after a ControlUpdated that found nothing to modify, the control reloads
			// itself from the connector; otherwise each field is set up from its own parameter.
			if (_isReloading)
			{
				_control.Reload(connector);
				_isReloading = false;
			}
			else
			{
				// Reads only the first adapter, so the connector must have at least one adapter.
				// The result changes how data bits and mode are set up.
				bool conntainsModule = (connector.Adapters[0].Modules.Length > 0);
				_control.SetupType(parameterType);
				_control.SetupStopBits(parameterStopBits);
				_control.SetupDataBits(parameterDataBits, conntainsModule);
				_control.SetupBaudrate(parameterBaudrate);
				_control.SetupParity(parameterParity);
				_control.SetupMode(parameterMode, conntainsModule);
			}

			_loading = false;
			// Stored only after the control is filled, so the object-modified handler compares
			// against the connector last shown.
			_connector = connector;
		}

		public void Save(IConnector connector)
		{
			int parameterDefaultsID = 0;
			int parameterTypeID = 1;
			int parameterDataBitsID = 4;
			int parameterBaudrateID = 2;
			int parameterStopBitsID = 5;
			int parameterParityID = 3;
			int parameterModeID = 7;

			IParameter parameterDefaults = ParameterHelper.GetConnectorParameter(parameterDefaultsID, connector);
			IParameter parameterType = ParameterHelper.GetConnectorParameter(parameterTypeID, connector);
			IParameter parameterDataBits = ParameterHelper.GetConnectorParameter(parameterDataBitsID, connector);
			IParameter parameterBaudrate = ParameterHelper.GetConnectorParameter(parameterBaudrateID, connector);
			IParameter parameterStopBits = ParameterHelper.GetConnectorParameter(parameterStopBitsID, connector);
			IParameter parameterParity = ParameterHelper.GetConnectorParameter(parameterParityID, connector);
			IParameter parameterMode = ParameterHelper.GetConnectorParameter(parameterModeID, connector);

			// Id 0 is reset to its default value on every save. Each field is then copied from the
			// control, using the same ids as Reload.
			parameterDefaults.Value = parameterDefaults.DefaultValue;
			parameterType.Value = _control.GetTypeValue;
			parameterDataBits.Value = _control.GetDataBitsValue;
			parameterBaudrate.Value = _control.GetBaudrateValue;
			parameterStopBits.Value = _control.GetStopBitsValue;
			parameterParity.Value = _control.GetParityValue;
			parameterMode.Value = _control.GetModeValue;

			int parameterHandshakingID= 6;
			int parameterRXHandshakingID = 12;
			int parameterTXHandshakingID = 13;
			int parameterThresholdID = 10;

			IParameter parameterHandshaking = ParameterHelper.GetConnectorParameter(parameterHandshakingID, connector);
			IParameter parameterRXHandshaking = ParameterHelper.GetConnectorParameter(parameterRXHandshakingID, connector);
			IParameter parameterTXHandshaking = ParameterHelper.GetConnectorParameter(parameterTXHandshakingID, connector);
			IParameter parameterThreshold = ParameterHelper.GetConnectorParameter(parameterThresholdID, connector);

			// Types "0" and "1" force the handshaking ids. Type "1" sets id 6 to "2" and ids 12
			// and 13 to "0" but leaves id 10 as it was; type "0" also sets id 10 to "0". Any other
			// type leaves all four untouched.
			if (parameterType.Value == "0" || parameterType.Value == "1")
			{
				parameterHandshaking.Value = "2";
				parameterRXHandshaking.Value = "0";
				parameterTXHandshaking.Value = "0";

				if (parameterType.Value == "0")
					parameterThreshold.Value = "0";
			}

			_connector = connector;
		}
			
		#endregion

		/// <summary>
		/// Loads the customization once from the default path; later calls return the cached
		/// instance.
		/// </summary>
		private static OEMCustomization OEMCustomization
		{
			get
			{
				if(oemCustomization == null)
				{
					oemCustomization = OEMCustomization.LoadFromDefaultPath();
				}
				return oemCustomization;
			}
		}

		/// <summary>
		/// Walks the sub-objects of the given object and decides on the first one that reads as a
		/// device object. It returns true if that object's device id is in the OEM ModbusSerialId
		/// list and false otherwise, without looking at later sub-objects. A missing stub, or no
		/// device sub-object, gives false.
		/// </summary>
		private static bool HasModbusSerial(Int32 projectHandle, Guid objectGuid)
		{
			IMetaObjectStub metaObjectStub = SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, objectGuid);

			if (metaObjectStub != null)
			{
				foreach (Guid subObjectGuid in metaObjectStub.SubObjectGuids)
				{
					IMetaObject subObject = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, subObjectGuid);

					if (subObject != null)
					{
						IDeviceObject subDeviceObject = subObject.Object as IDeviceObject;
						if (subDeviceObject != null)
						{
							return (OEMCustomization.ModbusSerialId.Exists(id => id == subDeviceObject.DeviceIdentification.Id));
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a baud rate string, parsed with the invariant culture, to a threshold: below 9600
		/// gives "1", above 38400 gives "8", and 9600 to 38400 inclusive gives "4". For example,
		/// "4800" gives "1", "19200" gives "4" and "57600" gives "8". A non-numeric string throws
		/// FormatException.
		/// </summary>
		private static string GetThreshold(string baudrate)
		{
			string result = "4";

			if (Convert.ToInt32(baudrate, System.Globalization.CultureInfo.InvariantCulture) < 9600)
				result = "1";
			else if (Convert.ToInt32(baudrate, System.Globalization.CultureInfo.InvariantCulture) > 38400)
				result = "8";

			return result;
		}

		private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
		{
			// Once the control is disposed, the page detaches itself here, since nothing else
			// removes this handler.
			if (_control.IsDisposed)
			{
				SystemInstances.ObjectMgr.ObjectModified -= ObjectMgr_ObjectModified;
			}
			else if (e.Editor == null && _connector != null)
			{
				// Reacts only to changes that carry no editor, and only after a connector has been
				// loaded. The modified object is read fresh so that Reload sees its current
				// parameters.
				IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
			
				// Only an explicit connector is compared with the modified object. Other connector
				// types are skipped.
				if ((_connector as IExplicitConnector)?.MetaObject.Equals(metaObject) == true)
				{
					IConnector connector = metaObject.Object as IConnector;
					// This takes the setup path unless _isReloading is still set from a
					// ControlUpdated.
					Reload(connector);
				}
			}
		}

		private void ShowAdvanced(Object sender, EventArgs e)
		{
			try
			{
				// Runs before the dialog opens. If it throws CancelledByUserException, no dialog
				// is shown and the catch below reports an error instead.
				CompareDiffHelper.LookingForCompareDiffView();
				using (ComAdvanceSettings comAdvanceSettings = new ComAdvanceSettings())
				{
					// Re-reads the connector from the editor so the dialog starts from the stored
					// values rather than whatever _connector held before.
					_connector = _editor.ConnectorEditorFrame.Editor.GetObjectToRead().Object as IConnector;

					IParameter parameterType = ParameterHelper.GetConnectorParameter(1, _connector);
					IParameter parameterHandshaking = ParameterHelper.GetConnectorParameter(6, _connector);
					IParameter parameterThreshold = ParameterHelper.GetConnectorParameter(9, _connector);
					IParameter parameterRXOnTX = ParameterHelper.GetConnectorParameter(10, _connector);
					IParameter parameterRXDcdEvent = ParameterHelper.GetConnectorParameter(12, _connector);
					IParameter parameterRXCtsEvent = ParameterHelper.GetConnectorParameter(13, _connector);
					IParameter parameterTermination = ParameterHelper.GetConnectorParameter(14, _connector);

					// Defaults for any type other than "0" or "1": handshaking disabled, the other
					// options enabled. Types "0" and "1" enable handshaking and disable the three
					// event options; type "0" also disables threshold and sets the termination
					// flag.
					bool thresholdEnabled = true;
					bool handshakingEnabled = false;
					bool rxdcdEnabled = true;
					bool rxctsEnabled = true;
					bool rxonTXEnabled = true;
					bool shortCircuitSet = false;
					// Like Reload, this needs at least one adapter on the connector.
					bool containsModule = (_connector.Adapters[0].Modules.Length > 0);

					if ((parameterType.Value == "0") || (parameterType.Value == "1"))
					{
						handshakingEnabled = true;
						rxdcdEnabled = false;
						rxctsEnabled = false;
						rxonTXEnabled = false;
						
						if (parameterType.Value == "0")
						{
							thresholdEnabled = false;
							shortCircuitSet = true;
						}
					}

					comAdvanceSettings.SetupSerialEvents(parameterType);
					comAdvanceSettings.SetupHandshaking(parameterHandshaking, rxdcdEnabled, handshakingEnabled);
					comAdvanceSettings.SetupThreshold(parameterThreshold, true, containsModule);
					comAdvanceSettings.SetupRXOnTX(parameterRXOnTX, thresholdEnabled, containsModule);
					comAdvanceSettings.SetupRXDcdEvent(parameterRXDcdEvent, rxonTXEnabled, containsModule);
					comAdvanceSettings.SetupRXCtsEvent(parameterRXCtsEvent, rxctsEnabled, containsModule);
					// Id 14 is absent on some connectors. In that case the option is hidden and is
					// not written back below.
					if (parameterTermination != null)
					{
						comAdvanceSettings.SetupEnableTermination(parameterTermination, shortCircuitSet, false);
					}
					else
					{
						comAdvanceSettings.HideEnableTermination();
					}

					// Only Cancel discards the dialog; any other result goes on to write the
					// values.
					if (comAdvanceSettings.ShowDialog(_control) == DialogResult.Cancel)
					{
						return;
					}
					
					// Edits go to a modifiable copy: the explicit connector's own meta object, or
					// otherwise that of the device object owning the connector. The parameters are
					// fetched again from this copy because the ones above belong to the read-only
					// object.
					IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToModify(
						(_connector as IExplicitConnector) != null ? 
						(_connector as IExplicitConnector).MetaObject : 
						_connector.GetDeviceObject().MetaObject);
					IConnector connector = metaObject.Object as IConnector;

					parameterType = ParameterHelper.GetConnectorParameter(1, connector);
					parameterHandshaking = ParameterHelper.GetConnectorParameter(6, connector);
					parameterThreshold = ParameterHelper.GetConnectorParameter(9, connector);
					parameterRXOnTX = ParameterHelper.GetConnectorParameter(10, connector);
					parameterRXDcdEvent = ParameterHelper.GetConnectorParameter(12, connector);
					parameterRXCtsEvent = ParameterHelper.GetConnectorParameter(13, connector);
					parameterTermination = ParameterHelper.GetConnectorParameter(14, connector);

					// Only the ids the dialog controls are copied; termination is copied only when
					// id 14 exists on this copy.
					parameterHandshaking.Value = comAdvanceSettings.GetHandshakingValue;
					parameterThreshold.Value = comAdvanceSettings.GetThresholdValue;
					parameterRXOnTX.Value = comAdvanceSettings.GetRXOnTXValue;
					parameterRXDcdEvent.Value = comAdvanceSettings.GetRXDcdEventValue;
					parameterRXCtsEvent.Value = comAdvanceSettings.GetRXCtsEventValue;
					if (parameterTermination != null)
					{
						parameterTermination.Value = comAdvanceSettings.GetEnableTerminationValue;
					}

					// Commits the modified copy to the object manager, passing this page's editor
					// along.
					SystemInstances.ObjectMgr.SetObject(metaObject, true, _editor);
				}
			}
			catch (CancelledByUserException ex)
			{
				// The test always passes for a caught exception, so every CancelledByUserException
				// from the block ends in this message.
				if(ex != null)
				{
					VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
				}
			}
		}

		private void OnCmbBaudRate_ValueChanged(object sender, EventArgs e)
		{
			// Refreshes _connector from the editor's read-only object. The method returns quietly
			// when the editor is null or the object is not a connector.
			_connector = _editor?.ConnectorEditorFrame.Editor.GetObjectToRead().Object as IConnector;

			if (_connector == null)
			{
				return;
			}
			// The threshold is adjusted only when the edited object has a sub-device listed as
			// Modbus serial.
			if (HasModbusSerial(
					_editor.ConnectorEditorFrame.Editor.ProjectHandle,
					_editor.ConnectorEditorFrame.Editor.ObjectGuid))
			{
				IParameter parameterThreshold = ParameterHelper.GetConnectorParameter(9, this._connector);
				// Example: selecting 115200 yields "8", and 9600 yields "4".
				string threshold = GetThreshold(_control.GetBaudrateValue);

				IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToModify(
					(_connector as IExplicitConnector) != null ?
					(_connector as IExplicitConnector).MetaObject :
					_connector.GetDeviceObject().MetaObject);
				IConnector connector = metaObject.Object as IConnector;

				// Writes to the modifiable copy and stores it.
				ParameterHelper.GetConnectorParameter(9, connector).Value = threshold;
				SystemInstances.ObjectMgr.SetObject(metaObject, true, _editor);
			}
		}

		/// <summary>
		/// Ignored while Reload fills the control. With a modifiable object the whole editor is
		/// saved; without one, the control is reloaded from the read-only object through the
		/// _isReloading path.
		/// </summary>
		private void ControlUpdated(object sender, EventArgs e)
		{
			if (!_loading)
			{
				if (_editor.ConnectorEditorFrame.Editor.GetObjectToModify() != null)
				{
					_editor.Save(true);
				}
				else
				{
					IConnector connector = _editor.ConnectorEditorFrame.Editor.GetObjectToRead().Object as IConnector;
					_isReloading = true;
					Reload(connector);
				}
			}
		}
	}
}
