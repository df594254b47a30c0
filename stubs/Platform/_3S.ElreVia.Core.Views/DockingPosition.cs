// Stand-in for the host platform: where a view may dock in the main window.
using System;

namespace _3S.ElreVia.Core.Views
{
    [Flags]
    public enum DockingPosition
    {
        Unknown = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        Floating = 16,
        Document = 32,
        Docked = Left | Right | Top | Bottom,
        All = Docked | Floating | Document
    }
}
