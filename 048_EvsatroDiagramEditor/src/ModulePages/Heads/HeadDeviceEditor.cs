using CodeBaseUI.DeviceEditor;

using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ModulePages.Heads
{
    /// <summary>
    /// Head device editor.
    /// </summary>
    [TypeGuid("{d8628fdf-dbc6-4fac-aef1-4bb8b58a7657}")]
    public class HeadDeviceEditor : AbstractDeviceEditor
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="HeadDeviceEditor"/> class.
        /// </summary>
		public HeadDeviceEditor()
        {
		}

        /// <summary>
        /// Show the generic device editor with device, objects, properties, and firmware
        /// pages. When TRUE only the custom editor pages are shown.
        /// </summary>
        public override bool HideGenericEditor => false;

        #region DeviceEditor methods
        /// <summary>
        /// Creates the pages.
        /// </summary>
        protected override void CreatePages()
		{
            // Custom head parameters are added next to the generic pages, since HideGenericEditor
            // is false.
            AddEditorPages(new HeadParametersPage(DeviceEditorFrame));
		}
        #endregion  DeviceEditor methods
	}
}
