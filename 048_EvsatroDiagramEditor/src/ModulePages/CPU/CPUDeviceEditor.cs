using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.ModulePages.CPU
{
    /// <summary>
    /// CPU device editor
    /// </summary>
    [_3S.ElreVia.Core.Components.TypeGuid("{58e3eb57-5785-4845-a8d7-4229a1ebeb8c}")]
    public class CpuDeviceEditor : BaseConfigurationEditor
    {

        private CpuParametersPage _cpuParametersPage;
        private CpuBusEventConfigurationPage _cpuInterruptPage;
        private CpuSynchronismPage _cpuSNPTPage;
        private CpuSoeConfigurationPage _cpuSoeConfigurationPage;

        /// <summary>
        /// Called once the device editor frame is opened
        /// </summary>
        public CpuDeviceEditor()
        {
        }

        /// <summary>
        /// Called to reload UI controls
        /// </summary>
        public override void Reload()
        {
            // build the CPU editor pages
            if (Pages == null)
            {
                // The connector module type is read once and passed to every page that needs it.
                int nextoCpuConnector = Devices.CoDeSysDeviceHelper.GetNextoCpuConnectorModuleType(
                    DeviceEditorFrame.GetDeviceObject(false));

                _cpuParametersPage =
                    new CpuParametersPage(DeviceEditorFrame, nextoCpuConnector);

                _cpuSoeConfigurationPage =
                    new CpuSoeConfigurationPage(DeviceEditorFrame, nextoCpuConnector);

                _cpuInterruptPage =
                    new CpuBusEventConfigurationPage();

                _cpuSNPTPage =
                    new CpuSynchronismPage(DeviceEditorFrame, nextoCpuConnector);

                // The order of this array sets the tab order in the editor.
                Pages =
                    new IEditorPage[] { _cpuParametersPage, _cpuInterruptPage, _cpuSNPTPage, _cpuSoeConfigurationPage };
            }

            // update UI controls
            _cpuParametersPage.Reload();
            // The bus event page saves itself on each dirty event, so Save below does not include
            // it.
            _cpuInterruptPage.Reload();
            _cpuSNPTPage.Reload();
            _cpuSoeConfigurationPage.Reload();
        }

        /// <summary>
        /// Called when the user modifies a parameter within the UI controls
        /// </summary>
        /// <param name="isCommit"></param>
        public override void Save(bool isCommit)
        {
            _cpuParametersPage.Save();
            _cpuSNPTPage.Save();
            // Only the event recording page gets isCommit; the other pages save the same way in
            // both cases.
            _cpuSoeConfigurationPage.Save(isCommit);
        }
    }
}
