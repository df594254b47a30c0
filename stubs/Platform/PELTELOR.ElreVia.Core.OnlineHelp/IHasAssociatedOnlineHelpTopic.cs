// Stand-in for the host platform: a view, dialog or item that names its topic in the online help.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.OnlineHelp
{
    public interface IHasAssociatedOnlineHelpTopic
    {
        string GetOnlineHelpKeyword();

        string GetOnlineHelpUrl();
    }

    /// <summary>One that may name several help pages.</summary>
    public interface IHasAssociatedOnlineHelpTopic2 : IHasAssociatedOnlineHelpTopic
    {
        IEnumerable<string> GetOnlineHelpUrls();
    }
}
