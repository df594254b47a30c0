using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using CodeBus.Profinet;
using CodeObject;
using DeviceService;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Components.Profinet
{
    [TypeGuid("{CB1B02EE-84CB-4850-AA53-5752536996AD}")]
    internal class DualPortRelationshipCheckProvider : IDeviceRelationshipChecker
    {
        /// <summary>
        /// 대상 상위 장치가 대상 하위 장치를 자식 장치로 받아들일 수 있는지 여부를 꺼내온다.
        /// </summary>
        /// <param name="parentStub">대상 상위 장치의 검사용 스텁 개체</param>
        /// <param name="childIdentification">대상 하위 장치의 식별 개체</param>
        /// <param name="parentChildAcceptable">밖으로 전달할 상위 장치의 하위 장치 수용 여부</param>
        /// <returns>이 판별 도우미의 판정 여부</returns>
        public Boolean CheckParentDeviceAcceptance(
            IMetaObjectStub? parentStub,
            IDeviceIdentification childIdentification,
            out Boolean parentChildAcceptable)
        {
            // The out value starts as false, so every early return that declines a ruling also
            // leaves the child unaccepted.
            parentChildAcceptable = false;
            // Returning false means this checker makes no ruling, so other checkers decide for
            // children that are not dual-port PROFINET controllers.
            if (!PNControllerDualPort.DeviceLook.IsDevice(childIdentification))
                return false;

            // The acceptance depends on the parent's parent, which must be an Ethernet connector.
            var grandParentStub = parentStub?.GetParent();
            if (!EthernetHelper.IsEthernetConnector(grandParentStub))
                return false;

            // The null-forgiving operator relies on IsEthernetConnector rejecting a null stub, so
            // it must stay after that check.
            var parentBinding = EthConnectorHelper.LoadBinding(grandParentStub!);
            // A ruling is given here, and the child is accepted only when the port binding has a
            // switch.
            parentChildAcceptable = parentBinding.HasSwitch;
            return true;
        }
    }
}
