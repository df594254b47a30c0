// Stand-in for the host platform: the online application is one for the platform's two namespaces; as the PELTELOR
// online application (the visual editor's online renderer asks it) it tells its login, its device and whether it runs.
namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineApplication : PELTELOR.ElreVia.Core.Online.IOnlineApplication
    {
        PELTELOR.ElreVia.Core.Online.IOnlineDevice PELTELOR.ElreVia.Core.Online.IOnlineApplication.OnlineDevice
        {
            get { return OnlineDevice as PELTELOR.ElreVia.Core.Online.IOnlineDevice; }
        }

        PELTELOR.ElreVia.Core.Online.ApplicationState PELTELOR.ElreVia.Core.Online.IOnlineApplication.ApplicationState
        {
            get
            {
                return ApplicationState == ApplicationState.run || ApplicationState == ApplicationState.running
                    ? PELTELOR.ElreVia.Core.Online.ApplicationState.Run
                    : PELTELOR.ElreVia.Core.Online.ApplicationState.Unknown;
            }
        }
    }
}
