/*
 * Cancelable event data for a wizard page that is about to change. It carries the page index and
 * inherits Cancel from CancelEventArgs, so a handler can stop the change.
 */
#pragma warning disable SA1402 // File may only contain a single class
namespace Evsatro.Forms.BaseForms.Wizard
{
    using System.ComponentModel;

    public class PageChangingEventArgs : CancelEventArgs
    {
        private int _pageIndex;

        public PageChangingEventArgs(int pageIndex)
        {
            _pageIndex = pageIndex;
        }

        public int PageIndex
        {
            get { return _pageIndex; }
        }
    }
}
