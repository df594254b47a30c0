// Stand-in for the host platform: the online manager as the visualisation plug-ins are handed it; it watches
// expressions of an online application.
using System;

namespace PELTELOR.ElreVia.Core.Online
{
    public interface IOnlineManager2 : IOnlineManager
    {
        /// <summary>A watch of the expression in the application; throws where the expression names no variable.</summary>
        IOnlineVarRef CreateWatch(Guid applicationGuid, string stExpression);

        /// <summary>The online device of the device object.</summary>
        IOnlineDevice GetOnlineDevice(Guid deviceGuid);

        /// <summary>Raised while an application is downloaded.</summary>
        event DuringApplicationDownloadEventHandler DuringApplicationDownload;

        /// <summary>Raised once an application was downloaded.</summary>
        event AfterApplicationDownloadEventHandler AfterApplicationDownload;
    }
}
