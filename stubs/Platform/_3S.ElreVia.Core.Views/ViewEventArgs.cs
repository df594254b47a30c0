// Stand-in for the host platform: a view the frame opens or closes; the cancel form lets a handler stop it.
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
}
