/*
 * Configuration editor that shows one current-information page. Reload is forwarded to that page
 * through InfoPage, which relies on the constructor having put it at index 0.
 */
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.Properties;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Components;

using Evsatro.Devices;

namespace Evsatro.DiagramEditor.ModulePages
{
    /// <summary>
    /// CoDeSys Configuration Editor for NX800 modules
    /// </summary>
    [TypeGuid("{C27D1D44-1CA8-474f-84F9-F61655D80603}")]
    public class NX800Configuration : BaseConfigurationEditor
    {
        #region Ctor

        public NX800Configuration()
        {
            Pages = new IEditorPage[] { new CurrentInformationPage(this) };
        }

        #endregion Ctor

        #region Properties

        /// <summary>
        /// The as cast gives null when Pages[0] is not a CurrentInformationPage, so Reload depends
        /// on keeping the page order set in the constructor.
        /// </summary>
        CurrentInformationPage InfoPage
        {
            get { return Pages[0] as CurrentInformationPage; }
        }

        #endregion Properties

        #region BaseModbusEditor

        public override void Reload()
        {
            InfoPage.Reload();
        }

        #endregion BaseModbusEditor
    }
}
