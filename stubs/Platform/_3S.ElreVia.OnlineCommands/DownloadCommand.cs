// Stand-in for the host platform: the download command. It logs in to the active application of
// the primary project (on the in-process device stand-in) and downloads it.
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{0e1c5a8f-3d27-4b6e-9f41-7a2b8c6d5e93}")]
    public class DownloadCommand : OnlineCommand
    {
        public override string Name => "Download";

        public override string Description => "Logs in to the active application and downloads it";

        public override bool Enabled => ActiveApplication != Guid.Empty;

        public override string[] BatchCommand => new[] { "online", "download" };

        public override void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("There is no active application to download.");
            }
            if (!Online.GetApplication(ActiveApplication).IsLoggedIn)
            {
                Online.Login(ActiveApplication);
            }
            Online.Download(ActiveApplication, KindOfDownloadCommand.DownloadApplication);
        }
    }
}
