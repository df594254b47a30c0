/*
 * The final update action: it saves the primary project, closes it and opens the same path again,
 * running three commands through the command manager.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CodeBase.Guids;
using Evsatro.Utilities;

namespace ProjectUpdate
{
    [TypeGuid("{B066172E-9D5F-4279-977F-3FB6563FFCDE}")]
    internal sealed class ExecutePostUpdateCommands : IUpdateProjectAction
    {
        public bool Match(IDeviceIdentification targetIdentification)
        {
            return true;
        }

        public UpdateControl Execute(IUpdateContext updateContext)
        {
            // The path is captured before the close command runs, so the open command still has it
            // afterwards.
            var primaryProjectPath = AP.PrimaryProject.Path;

            AP.CommandMgr.ExecuteCommand(CodesysGuids.OriginalFileSaveCommandGuid);
            AP.CommandMgr.ExecuteCommand(CommandGuids.CloseCommandGuid);
            // The open command gets the saved path and Guid.Empty as a string as its two
            // arguments.
            AP.CommandMgr.ExecuteCommand(CommandGuids.OpenCommandGuid, primaryProjectPath, Guid.Empty.ToString());

            return UpdateControl.Continue;
        }
    }
}
