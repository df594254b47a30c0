/*
 * Gives fixed numeric values, 0 to 9, to the application download, online change, reset, start and
 * stop, and breakpoint commands. Because every value is explicit, reordering the members does not
 * change them.
 */
using _3S.ElreVia.Core.Commands;

namespace Evsatro.DiagramEditor.Plugin.Commands.Common
{
    public enum CommandsEnum
    {
        SourceDownload         =  0,
        DownloadActiveApplication = 1,
        OnlineChangeActiveApplication = 2,
        ResetWarmActiveApplication    = 3,
        ResetOriginActiveApplication  = 4,
        ResetColdActiveApplication    = 5,
        StartActiveApplication = 6,
        StopActiveApplication  = 7,
        NewBreakpoint          = 8,
        ToggleBreakpoint       = 9
    }
}
