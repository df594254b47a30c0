#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.Constants;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Forms.ModulePages.Modbus;

#endregion Using directives

namespace Evsatro.DiagramEditor.Plugin.ModulePages.CPU
{
	/// <summary>
	/// Classe que invoca tela de parâmetros da CPU.
	/// </summary>
	[TypeGuid("{1dc67300-046d-4600-a5bc-46d0b8edcc86}")]
	public class CpuParametersPage : IEditorPage, IEditorPageAppearance
	{
		#region Fields and Properties

		private CpuParametersPageControl _control;
		private Guid _objectGuid;
		private int _projectHandle;
		private int _moduleType;
		private IDeviceEditorFrame _editorFrame;

		#endregion Fields and Properties

		#region IEditorPage Members

		/// <summary>
		/// Retorna o usercontrol.
		/// </summary>
		public Control Control
		{
			get { return _control; }
		}

		public Icon Icon
		{
			get { return null; }
		}

		public string PageName
		{
			get { return Strings.CpuParametersPage_Name; }
		}

		public string PageIdentifier
		{
			get { return "CpuParameters"; }
		}

		/// <summary>
		/// Construtor da página.
		/// </summary>
		/// <param name="editorFrame">Editor.</param>
		/// <param name="moduleType">tipo de rede.</param>
		public CpuParametersPage(IDeviceEditorFrame editorFrame, int moduleType)
		{
			_editorFrame = editorFrame;
			var devEditor = _editorFrame.Editor;
			_moduleType = moduleType;
			_projectHandle = devEditor.ProjectHandle;
			_objectGuid = devEditor.ObjectGuid;
			// The result is not used here. The call only looks up the PLC device.
			var deviceObject = CoDeSysDeviceHelper.GetNextoPlcDevice(_projectHandle, false);
			_control = new CpuParametersPageControl();
			_control.Dirty += OnDirty;
			_control.Disposed += OnControlDisposed;
			_control.FormatTextRequest += OnFormatTextRequest;
		}

		public void Reload()
		{
			_control.Reload(_editorFrame, GetConnector(false), GetMasterToolConnector(false));
		}

		/// <summary>
		/// Salva os dados da página.
		/// </summary>
		public void Save()
		{
			try
			{
				CompareDiffHelper.LookingForCompareDiffView();
				var connector = GetConnector(true);
				// The master tool connector is looked up only when the device connector exists.
				var masterConnector = connector == null ? null : GetMasterToolConnector(true);
				// When either connector is missing, the screen is reloaded from the project
				// instead of saving partial data.
				if (connector != null && masterConnector != null)
				{
					_control.Save(connector);
					_control.SaveCheckBoxWatchDog(masterConnector);
					_control.SaveCheckConsistRetainPersistent(masterConnector);
					_control.SaveCheckEnableRetainPersistentFB(masterConnector);
					// The CAN termination value goes to the device connector. The watchdog and
					// retain/persistent options above go to the master tool connector.
					_control.SaveCheckBoxCANTermination(connector);
				}
				else
					this.Reload();

			}
			catch (CancelledByUserException)
			{
				VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
			}
		}

		#endregion IEditorPage Members

		#region Events and Delegates

		/// <summary>
		/// Converte um bitmask do módulo para um endereço no formato %QBn.m.
		/// </summary>
		/// <param name="sender">Evento que esta chamando o método.</param>
		/// <param name="e">Informações sobre o evento que esta chamando o método.</param>
		private void OnFormatTextRequest(object sender, FormatTextEventArgs e)
		{
			// State must be an object array holding the slot at index 0 and the bit position at
			// index 1, both boxed ints, or the casts throw.
			int slot = (int)((object[])e.State)[0];
			int bitposition = (int)((object[])e.State)[1];
			// The incoming text is a key for the area type. Unknown keys leave the text unchanged.
			switch (e.Text)
			{
				case "DiagMarker":
					e.Text = UsedRange.CreateText(
						DeviceHelper.MakeDiagAddress(slot, bitposition));
					break;

				case "Persistent":
				case "Retain":
					// Retain and persistent areas share the %QB slot.bit format. For example, slot
					// 2 with bit 5 gives the address for %QB2.5.
					e.Text = UsedRange.CreateText("%QB", slot, bitposition);
					break;

				default: break;
			}
		}

		/// <summary>
		/// Chamado quando o controle é descartado. Remove a assinatura do evento de alteração.
		/// </summary>
		/// <param name="sender">Evento que chamou o método.</param>
		/// <param name="e">Informação sobre o evento.</param>
		private void OnControlDisposed(object sender, EventArgs e)
		{
			// Only Dirty is removed here. The FormatTextRequest subscription stays attached.
			_control.Dirty -= OnDirty;
		}

		/// <summary>
		/// Evento disparado quando alguma alteração for realizada na tela.
		/// </summary>
		/// <param name="sender">Evento que esta chamando o método.</param>
		/// <param name="e">Informações sobre o evento que esta chamando o método.</param>
		private void OnDirty(object sender, EventArgs e)
		{
			// Every edit writes straight to the device, using the same path as an explicit save.
			Save();
		}

		#endregion Events and Delegates

		#region Private Methods

		/// <summary>
		/// Obtém o conector do dispositivo.
		/// </summary>
		/// <param name="modify">True se deseja obter o conector da edição ou da compilação.</param>
		/// <returns>Conector desejado.</returns>
		private IConnector GetConnector(bool modify)
		{
			// modify=true returns the editable device object, and false returns the one used for
			// display.
			return ParameterHelper.GetConnector(_editorFrame.GetDeviceObject(modify), _moduleType);
		}

		/// <summary>
		/// Obtém o conector do dispositivo.
		/// </summary>
		/// <param name="modify">True se deseja obter o conector da edição ou da compilação.</param>
		/// <returns>Conector desejado.</returns>
		private IConnector GetMasterToolConnector(bool modify)
		{
			return ParameterHelper.GetMasterToolConnector(_editorFrame.GetDeviceObject(modify));
		}

		#endregion Private Methods
	}
}
