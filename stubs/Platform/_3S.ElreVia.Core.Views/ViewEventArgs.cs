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

    public class ViewCancelEventArgs : ViewEventArgs
    {
        public ViewCancelEventArgs(IView view) : base(view)
        {
        }

        public bool Cancel { get; set; }
    }

    public delegate void ViewEventHandler(object sender, ViewEventArgs e);

    public delegate void ViewCancelEventHandler(object sender, ViewCancelEventArgs e);
}
