/*
 * Shows the head device's hot-swap mode and stop-on-no-communication settings, linking each
 * control to a named parameter through a FormParameterLoader built in the constructor.
 * HeadParametersPage forwards its Reload, Save and selection calls here, and this control hands
 * them on to the loader.
 */
using System;
using System.Windows.Forms;
using CodeBase.DeviceBinding;
using CodeBaseUI.Loader;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using Evsatro.Devices.ModuleBindings.CPUs;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.Heads
{
    public partial class HeadParametersControl : UserControl
    {
        private FormParameterLoader _loader;
        private IDeviceEditorFrame _deviceEditorFrame;
        public HeadParametersControl(IDeviceEditorFrame deviceEditorFrame)
        {
            // Must run first: the loader below is given errorProvider and the controls that this
            // call creates.
            InitializeComponent();

            _deviceEditorFrame = deviceEditorFrame;
            // Binding types for NX5100 and NX5101, the two devices that HeadDeviceEditorFactory
            // accepts.
            var devAdapter = new CodeBase.DeviceBinding.DeviceAdapter();
            devAdapter.AddDeviceBindType(typeof(NX5100GeneralParametersBinding));
            devAdapter.AddDeviceBindType(typeof(NX5101GeneralParametersBinding));
            //Create loader
            _loader = new FormParameterLoader(devAdapter, deviceEditorFrame.Editor, errorProvider, null, false, false);
            _loader.LoadControl("HotSwap", hotSwapModeCombo, hotSwapModeLabel);
            _loader.LoadControl("StopApplicationIfNoComm", stopApplicationIfNoConnections, null);
        }

        public void Reload()
        {
            _loader.Reload();
        }

        public void Save()
        {
            _loader.Save(false, false);
        }

        /// <summary>
        /// Only the start position is checked; length is ignored.
        /// </summary>
        public bool CanSelectPosition(long position, int length)
        {
            return _loader.CanSelect(position);
        }

        public void SelectPosition(long position, int length)
        {
            _loader.Select(position);
        }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return false;
        }

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }
    }
}
