// Stand-in for the host platform: tells which view a frame event is about.
using System;

namespace PELTELOR.ElreVia.Core.Views
{
    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(IView view)
        {
            View = view;
        }

        public IView View { get; }
    }

    public delegate void ViewEventHandler(object sender, ViewEventArgs e);
}
