// Stand-in for the host platform: the frame, a plain main window with the commands' menu, the project tree and the message list.
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Frame
{
    [TypeGuid("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}")]
    public class Frame : IFrame, IWinFormWrapper
    {
        private MainForm _form;

        /// <summary>The window is made when first asked for, so the console mode runs without a display.</summary>
        public MainForm Form => _form ?? (_form = new MainForm());

        public IntPtr Handle => Form.Handle;

        /// <summary>The frame opens no views of its own.</summary>
        public IView[] GetViews()
        {
            return new IView[0];
        }

        public void UpdateCaption()
        {
            Form.UpdateCaption();
        }
    }
}
