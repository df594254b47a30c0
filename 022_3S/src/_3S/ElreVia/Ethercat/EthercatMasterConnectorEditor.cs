using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// EthercatMasterConnectorEditor provide the UI guis.
	/// </summary>
	internal class EthercatMasterConnectorEditor : EthercatBaseEditor
	{
		/// <summary>
		/// Stays null until Reload runs; Pages and Save use it as it is.
		/// </summary>
		private EthercatMasterEditorPage masterPage = null;

		#region IBaseDeviceEditor members
		/// <summary>
		/// Returns the master editor page.
		/// </summary>
		public override IEditorPage[] Pages
		{
			get
			{
				return new IEditorPage[] {masterPage};
			}
		}

		/// <summary>
		/// Called when the editor pages should be reloaded from the device.
		/// </summary>
		public override void Reload()
		{
			try
			{
				// A new page is built on every reload and gets its editor, frame and connector id
				// before its own Reload reads them.
				this.masterPage = new EthercatMasterEditorPage();
				this.masterPage.Editor = this;
				this.masterPage.ConnectorEditorFrame = this.ConnectorEditorFrame;
				this.masterPage.ConnectorId = this.ConnectorId;
				this.masterPage.Reload();
			}
			catch (System.Exception ex)
			{
				// Failures are reported to the user rather than thrown to the device editor.
				Evsatro.CYTATRO.AP.Deps.Engine.MessageService.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Called when the editor pages should be saved to the device.
		/// </summary>
		/// <param name="bCommit"></param>
		public override void Save( bool bCommit )
		{
			// Throws if Reload never created the page.
			masterPage.Save(bCommit);
		}
		#endregion IBaseDeviceEditor members
	}
}
