// Stand-in for the host platform: the logout command of the active application of the primary
// project.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{a7c2e815-4f6b-4d39-8e01-6b5d9f2c7a48}")]
    public class LogoutCommand : OnlineCommand
    {
        public override string Name => "Logout";

        public override string Description => "Logs out of the active application";

        public override bool Enabled => ActiveApplication != Guid.Empty && Online.GetApplication(ActiveApplication).IsLoggedIn;

        public override string[] BatchCommand => new[] { "online", "logout" };

        public override void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("The active application is not logged in.");
            }
            Online.Logout(ActiveApplication);
        }
    }
}
