using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceEditor;
using System;

namespace OEMCustomizations
{
	/// <summary>
	/// The OEM customization service: a device editor asks it whether a page shows, and every
	/// plug-in that subscribes to PageAppearenceEvent may change the answer. The sender of the event
	/// is the device the editor shows, read (its meta object, which is also its stub).
	/// </summary>
	[TypeGuid("{c628112f-d9e8-4c95-8976-87771b081f0c}")]
	[SystemInterface("OEMCustomizations.IOEMCustomizationService")]
	public class OEMCustomizationService : IOEMCustomizationService
	{
		public event EventHandler<PageAppearanceArgs> PageAppearenceEvent;

		public void AppearanceCallback(int nProjectHandle, Guid objectGuid, IBaseDeviceEditor editor, IEditorPage page, ref bool bShowEditor)
		{
			var args = new PageAppearanceArgs(editor, page, bShowEditor);
			var device = ComponentManager.Singleton.GetSystemInstance<IObjectManager>().GetObjectToRead(nProjectHandle, objectGuid);
			PageAppearenceEvent?.Invoke(device, args);
			bShowEditor = args.Visible;
		}
	}
}
