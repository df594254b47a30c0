// Stand-in for the host platform: an application object's online settings: those of its boot application.
namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineApplicationObject5 : IOnlineApplicationObject
    {
        IBootApplicationSettings BootApplicationSettings { get; }
    }

    public interface IBootApplicationSettings
    {
    }

    public interface IBootApplicationSettings2 : IBootApplicationSettings
    {
        bool CreateBootApplicationOnDownload { get; set; }

        bool CreateBootApplicationOnOnlineChange { get; set; }

        bool VerifyBootApplicationAfterCreation { get; set; }
    }

    /// <summary>The settings as stored; none is on until set.</summary>
    public class BootApplicationSettings : IBootApplicationSettings2
    {
        public bool CreateBootApplicationOnDownload { get; set; }

        public bool CreateBootApplicationOnOnlineChange { get; set; }

        public bool VerifyBootApplicationAfterCreation { get; set; }
    }
}
