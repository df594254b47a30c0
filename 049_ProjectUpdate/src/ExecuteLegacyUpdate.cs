using System;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

using _3S.ElreVia.Core.Components;

namespace ProjectUpdate
{
    [TypeGuid("{16035F8E-E4D4-4386-BFB5-30A1C937468C}")]
    internal sealed class ExecuteLegacyUpdate : IUpdateProjectAction
    {
        public bool Match(IDeviceIdentification targetIdentification)
        {
            return true;
        }

        public UpdateControl Execute(IUpdateContext updateContext)
        {
            var plcDeviceIdentification = updateContext.NewPlcDescription.DeviceIdentification;
            var args = new[]
            {
                plcDeviceIdentification.Id,
                plcDeviceIdentification.Version,
                updateContext.NewProfileName,
                updateContext.IsNoUI ? "noui" : string.Empty
            };
            // The argument order (id, version, profile, optional "noui") matches what
            // UpdateContextFactory.ParseArgs reads, so the legacy command receives the same shape
            // of arguments. An empty fourth entry means UI mode.
            AP.CommandMgr.ExecuteCommand(CodeBase.Guids.CommandGuids.LegacyProjectUpdateCommandGuid, args);

            // Always continues; a failure inside the command surfaces as an exception, not as
            // Break.
            return UpdateControl.Continue;
        }
    }
}
