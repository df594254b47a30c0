// Stand-in for the host platform: tells which view a frame event is about.
using System;

namespace _3S.ElreVia.Core.Views
{
    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(IView view)
        {
            View = view;
        }

        public IView View { get; }
    }

    /// <summary>Tells which view is about to open or close; a handler may cancel that.</summary>
    public class ViewCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ViewCancelEventArgs(IView view)
        {
            View = view;
        }

        public IView View { get; }
    }

    public delegate void ViewEventHandler(object sender, ViewEventArgs e);

    public delegate void ViewCancelEventHandler(object sender, ViewCancelEventArgs e);
}
