// Stand-in for the host platform: the login command. It logs in to the active application of the
// primary project (on the in-process device stand-in).
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{5b3f0d72-9c41-4e8a-b6d2-17e8a4c39f05}")]
    public class LoginCommand : OnlineCommand
    {
        public override string Name => "Login";

        public override string Description => "Logs in to the active application";

        public override bool Enabled => ActiveApplication != Guid.Empty && !Online.GetApplication(ActiveApplication).IsLoggedIn;

        public override string[] BatchCommand => new[] { "online", "login" };

        public override void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("There is no active application to log in to.");
            }
            Online.Login(ActiveApplication);
        }
    }
}
