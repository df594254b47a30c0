// Stand-in for the host platform: where a view docks.
using System;

namespace PELTELOR.ElreVia.Core.Views
{
    [Flags]
    public enum DockingPosition
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        Document = 16,
        Floating = 32,
        Docked = Left | Right | Top | Bottom,
        Unknown = None,
        All = Docked | Floating | Document
    }
}
