// Stand-in for the host platform: the command that writes the values prepared in the watches of
// the active application of the primary project to the device (the in-process device stand-in).
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{975591c7-7bc5-46ee-9b49-2940d6c13003}")]
    public class WriteValuesCommand : OnlineCommand
    {
        public override string Name => "Write values";

        public override string Description => "Writes the prepared values to the active application";

        public override bool Enabled => ActiveApplication != Guid.Empty && Online.GetApplication(ActiveApplication).IsLoggedIn;

        public override string[] BatchCommand => new[] { "online", "write" };

        /// <summary>Each prepared value is written once; the watches keep no prepared value after.</summary>
        public override void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("The active application is not logged in.");
            }
            var application = (OnlineApplication)Online.GetApplication(ActiveApplication);
            IOnlineVarRef[] prepared = application.PreparedVarRefs;
            application.WriteVariables(prepared);
            foreach (OnlineVarRef varRef in prepared)
            {
                varRef.ClearPreparedValue();
            }
        }
    }
}
