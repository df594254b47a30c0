/*
 * Names the online commands for the active application and breakpoints: source download, download,
 * online change, three resets, start, stop and breakpoint actions.
 */
namespace Evsatro.DiagramEditor.Commands.Common
{
  public enum CommandsEnum
  {
    SourceDownload,
    DownloadActiveApplication,
    OnlineChangeActiveApplication,
    ResetWarmActiveApplication,
    ResetOriginActiveApplication,
    ResetColdActiveApplication,
    StartActiveApplication,
    StopActiveApplication,
    EnableBreakpoint,
    NewBreakpoint,
    ToggleBreakpoint
  }
}
