/*
 * Takes part in device parameter updates for Ethernet connectors with a version index of at least
 * 1, the same test that EthConnectorMatch uses. Its only effect is on a newly added parameter 16,
 * the one bound to EthConnectorBinding.IsEnabled, whose value is set to true. Every other add,
 * merge and remove is accepted unchanged, and the start and end hooks do nothing.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Components.Ethernet.Updates
{
    [TypeGuid("{B2C1E19F-D9CB-4732-B2B5-91DEAFAE2D6C}")]
    public class EthConnectorUpdateDeviceParametersFactory : IUpdateDeviceParametersFactory2
    {
        public bool AddParameter(IParameterSet paramset, IParameter newparam)
        {
            if (newparam.Id == 16) {
                UpdateEnableParameterAdded(newparam);
                return true;
            }
            return true;
        }

        public void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        { }

        public bool GetMatch(IDeviceObject deviceObject, IConnector connector)
        {
            int localDeviceId = EthernetSelector.GetDeviceVersionIndex(deviceObject, connector);
            return localDeviceId >= 1;
        }

        public bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam)
        {
            return true;
        }

        public bool RemoveParameter(IParameterSet paramset, IParameter newparam)
        {
            return true;
        }

        public void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector)
        { }

        private static void UpdateEnableParameterAdded(IParameter enableParam)
        {
            // bool.TrueString is the text "True".
            enableParam.Value = bool.TrueString;
        }
    }
}
