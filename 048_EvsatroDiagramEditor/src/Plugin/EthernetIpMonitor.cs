/*
 * Watches object modifications. For a modified object whose stub satisfies IsDevice(102), it
 * reuses AllocationChannel's object-added handling, passing a new ObjectEventArgs with the same
 * project handle and object guid and -1 as the third value.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeBase.Extensions;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin {
    [TypeGuid("84ebd765-4c07-42ec-add0-09017e6e7ef7")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.EthernetIpMonitor")]
    public class EthernetIpMonitor : ISystemInstanceRequiresInitialization {

        public void OnAllSystemInstancesAvailable() {
            SystemInstances.ObjectMgr.ObjectModified += ObjectModified;
        }

        private void ObjectModified(object sender, ObjectModifiedEventArgs e) {
            if (SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid).IsDevice(102)) {
                AllocationChannel.OnObjectAdded(sender, new ObjectEventArgs(e.ProjectHandle, e.ObjectGuid, -1));
            }
        }
    }
}
