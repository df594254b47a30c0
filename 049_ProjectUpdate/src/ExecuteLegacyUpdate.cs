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
                "device",
                plcDeviceIdentification.Id,
                plcDeviceIdentification.Version,
                updateContext.NewProfileName,
                updateContext.IsNoUI ? "noui" : string.Empty
            };
            // The legacy command reads the update type ("device") first, then id and version;
            // "noui" anywhere means no UI, an empty last entry UI mode.
            AP.CommandMgr.ExecuteCommand(CodeBase.Guids.CommandGuids.LegacyProjectUpdateCommandGuid, args);

            // Always continues; a failure inside the command surfaces as an exception, not as
            // Break.
            return UpdateControl.Continue;
        }
    }
}
