// Stand-in for the host platform: the breakpoint manager of the online debugger (no breakpoints are
// set on this machine, so nothing raises its event).
using System;

namespace _3S.ElreVia.Breakpoints
{
    public interface IBreakpoint
    {
    }

    public class BPEventArgs : EventArgs
    {
        public BPEventArgs(IBreakpoint breakpoint)
        {
            Breakpoint = breakpoint;
        }

        public IBreakpoint Breakpoint { get; }
    }

    public interface IBPManager
    {
        event EventHandler<BPEventArgs> BreakpointSet;

        IBreakpoint[] GetBreakpoints(Guid applicationGuid);

        void ClearBreakpoint(IBreakpoint breakpoint);
    }
}
