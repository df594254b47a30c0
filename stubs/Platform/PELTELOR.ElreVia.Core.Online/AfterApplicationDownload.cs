// Stand-in for the host platform: the online manager's event once an application was downloaded to its device.
namespace PELTELOR.ElreVia.Core.Online
{
    public delegate void AfterApplicationDownloadEventHandler(object sender, OnlineEventArgs e);
}
