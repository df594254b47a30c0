using PELTELOR.ElreVia.DeviceEditor;
using System;

namespace OEMCustomizations
{
	/// <summary>
	/// OEM Customization service interface to intitiate modifications to editor tabs and User Interface
	/// </summary>
	public interface IOEMCustomizationService
	{
		/// <summary>
		/// Event for determining visibility of individual editor page of the device editor
		/// </summary>
		event EventHandler<PageAppearanceArgs> PageAppearenceEvent;

		/// <summary>
		/// Determines visibility of a particular editor page
		/// </summary>
		/// <param name="nProjectHandle">Handle to the project</param>
		/// <param name="objectGuid">Guid of the device</param>
		/// <param name="editor">Device editor object interface</param>
		/// <param name="page">Specific device editor page</param>
		/// <param name="bShowEditor">Flag to control visibility. True: visible; False: invisible</param>
		void AppearanceCallback(int nProjectHandle, Guid objectGuid, IBaseDeviceEditor editor, IEditorPage page, ref bool bShowEditor);
	}
}
