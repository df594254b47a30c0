#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Resources;

#endregion Using directives

namespace Evsatro.DiagramEditor.Plugin.ModulePages.CPU
{
	/// <summary>
	/// Classe que invoca tela de configuração de Solicitação de interrupção.
	/// </summary>
	[TypeGuid("{e14eb1be-9b82-4eec-8583-d7c70cf09661}")]
	public class CpuBusEventConfigurationPage : IEditorPage, IEditorPageAppearance
	{
		#region Fields and Properties

		private CpuBusEventConfigurationControl _control;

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
			get { return Strings.CpuBusEventConfigurationPage_Name; }
		}

		public string PageIdentifier
		{
			get { return "CpuBusEventConfiguration"; }
		}

		/// <summary>
		/// Construtor da página.
		/// </summary>
		public CpuBusEventConfigurationPage()
		{
			// The control is created once per page. Reload refreshes its content and does not
			// recreate it.
			_control = new CpuBusEventConfigurationControl();
			_control.Dirty += OnDirty;
			// Unsubscribing on dispose stops a disposed control from being saved through this
			// page.
			_control.Disposed += OnControlDisposed;
		}

		public void Reload()
		{
			_control.Reload();
		}

		#endregion IEditorPage Members

		#region Events and Delegates

		/// <summary>
		/// Chamado quando o controle é descartado. Remove a assinatura do evento de alteração.
		/// </summary>
		/// <param name="sender">Evento que chamou o método.</param>
		/// <param name="e">Informação sobre o evento.</param>
		private void OnControlDisposed(object sender, EventArgs e)
		{
			_control.Dirty -= OnDirty;
		}

		/// <summary>
		/// Evento disparado quando alguma alteração for realizada na tela.
		/// </summary>
		/// <param name="sender">Evento que esta chamando o método.</param>
		/// <param name="e">Informações sobre o evento que esta chamando o método.</param>
		private void OnDirty(object sender, EventArgs e)
		{
			// Every change is saved at once, so this page needs no Save of its own, and the
			// editor's Save does not call it.
			_control.Save(sender, e);
		}

		#endregion Events and Delegates
	}
}
