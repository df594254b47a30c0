using System;
using _3S.ElreVia.Core.Objects;
using CodeObject;
using NetExtensions;

namespace Evsatro.Devices.ProjectUpdate
{
    /// <summary>
    /// Base <see cref="EventArgs"/> for project updating events.
    /// It holds the PLC device that is being updated.
    /// </summary>
    public class ProjectUpdatingEventArgs : EventArgs
    {
        public ProjectUpdatingEventArgs(IMetaObjectStub plcDeviceStub)
        {
            // Rejects a null stub and any stub that is not a PLC device, so ProjectHandle can
            // always read from the stored stub.
            plcDeviceStub.RequireArgNotNull(nameof(plcDeviceStub));
            Devicer.IsPlcDevice(plcDeviceStub).Require(nameof(plcDeviceStub), "Argument is not a PLC device.");

            PlcDeviceStub = plcDeviceStub;
        }

        public int ProjectHandle => PlcDeviceStub.ProjectHandle;

        public IMetaObjectStub PlcDeviceStub { get; }
    }
}
