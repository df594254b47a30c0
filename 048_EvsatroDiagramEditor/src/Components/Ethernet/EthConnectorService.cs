/*
 * Keeps one shared service that listens for completed project transactions and reports how the
 * Ethernet connectors of the NX5000 modules touched by each transaction now stand. For each
 * transaction, the handler takes every changed node that is an NX5000 device and maps it to its
 * parent. It then resolves that parent to its Nexto CPU device, asks the verifier for the CPU's
 * Ethernet connector info, and raises NX5000Changed once per CPU.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Components.Ethernet
{
    /// <summary>
    /// 강전제어공통/CodesysEthernetPhysicalInterface 장치에 대한 서비스 모음.
    /// </summary>
    internal class EthConnectorService
    {
        /// <summary>
        /// Private so the only instance comes from LazyService, and the TransactionCompleted
        /// subscription is made when Instance is first read; transactions completed before that
        /// raise nothing.
        /// </summary>
        private EthConnectorService()
        {
            AP.Deps.EventMgr.TransactionCompleted += OnTransactionCompleted;
        }


        /// <summary>
        /// NX5000 장치가 변경되었을 때 발생하는 이벤트
        /// </summary>
        public event EventHandler<EthConnectors>? NX5000Changed;


        public static EthConnectorService Instance => LazyService.Value;


        private void OnTransactionCompleted(object? sender, PSChangedEventArgs e)
        {
            Boolean IsNX5000(IPSNode node) => NextoModule.NX5000.IsDevice(node.GetObject(false) as IDeviceObject);
            IPSNode GetNode(IPSChange change) => change.AffectedNode;
            ObjectRef GetParentRef(IPSNode node) => ObjectRef.ToObjectRef(node.ParentNode);

            // One verifier is built per transaction and reused for every CPU found in it.
            var verifier = new EthernetVerifierHelper(EthConnectorHelper.CreateDeviceAdapter());

            // Distinct works on the parent references, so two NX5000 changes under the same parent
            // in one transaction give one event, not two.
            foreach (var nextoCpuStub in
                e.Changes
                .Select(GetNode)
                .Where(IsNX5000)
                .Select(GetParentRef)
                .Distinct()
                .Select(Stubber.ToStub)
                .Select(NextoDeviceHelper.GetNextoCpuDeviceFrom))
            {
                var verifierInfo = verifier.GetEthConnectorInfosToNX5000From(nextoCpuStub);
                NX5000Changed?.Invoke(this, verifierInfo.EthConnectors);
            }
        }


        /// <summary>
        /// Lazy's default mode runs the constructor at most once even if several threads read
        /// Instance first together.
        /// </summary>
        private static readonly Lazy<EthConnectorService> LazyService =
            new Lazy<EthConnectorService>(() => new EthConnectorService());
    }
}
