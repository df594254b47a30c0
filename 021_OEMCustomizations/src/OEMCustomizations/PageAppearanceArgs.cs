using PELTELOR.ElreVia.DeviceEditor;
using System;

namespace OEMCustomizations
{
	/// <summary>
	/// Class containing information on the device editor and device editor page for which event was triggered,
	/// and determine the visibility of the editor page
	/// </summary>
	public class PageAppearanceArgs : EventArgs
	{
		/// <summary>
		/// Visible starts from the value passed in, so a handler that leaves it untouched keeps the
		/// page's current visibility.
		/// </summary>
		public PageAppearanceArgs(IBaseDeviceEditor editor, IEditorPage page, bool visible)
		{
			Editor = editor;
			Page = page;
			// Visible is the only settable member, so handlers can change whether the page shows
			// but not which editor or page it refers to.
			Visible = visible;
		}

		/// <summary>
		/// Device editor to which editor page being displayed belongs to
		/// </summary>
		public IBaseDeviceEditor Editor { get; }
		/// <summary>
		/// Device editor page being displayed
		/// </summary>
		public IEditorPage Page { get; }
		/// <summary>
		/// Determine whether the specific editor page will be dislayed 
		/// </summary>
		public bool Visible { get; set; }
	}
}
