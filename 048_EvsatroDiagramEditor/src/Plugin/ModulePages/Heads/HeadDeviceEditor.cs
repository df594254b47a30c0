using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceEditor.Decorators;
using _3S.ElreVia.DeviceObject;
using CodeBaseUI.DeviceEditor;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.Heads
{
    /// <summary>
    /// Class <see cref="HeadDeviceEditor" />.
    /// Implements the <see cref="AbstractDeviceEditor" />
    /// </summary>
    /// <seealso cref="AbstractDeviceEditor" />
    [TypeGuid("{d8628fdf-dbc6-4fac-aef1-4bb8b58a7657}")]
    public class HeadDeviceEditor : CodeBaseUI.DeviceEditor.AbstractDeviceEditor
    {
        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether hide generic editor. <br/>
        /// Set this to true to prevent the generic attribute editor from showing for this device.
        /// </summary>
        /// <value>
        /// <c>true</c> if [hide generic editor]; otherwise, <c>false</c>.
        /// </value>
        public override bool HideGenericEditor
        {
            get
            {
                // Returning false keeps the generic attribute editor shown next to the head page.
                return false;
            }
        }


        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HeadDeviceEditor"/> class.
        /// </summary>
        public HeadDeviceEditor()
        {
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// When overridden in a derived class, creates all pages of the CPU that are applicable for the current configuration.
        /// </summary>
        protected override void CreatePages()
        {
            // This is the only page. It takes the device frame rather than a connector, so it
            // works on device-level parameters for either head model.
            AddEditorPages(new HeadParametersPage(DeviceEditorFrame));
        }
        #endregion Protected Methods

    }
}
