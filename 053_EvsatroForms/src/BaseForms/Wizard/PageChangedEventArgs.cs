/*
 * Event data that carries the index of a wizard page after a page change. The index is set once in
 * the constructor and is only read after that.
 */
#pragma warning disable SA1649 // File name should match first type name
#pragma warning disable SA1402 // File may only contain a single class
namespace Evsatro.Forms.BaseForms.Wizard
{
    using System;

    public class PageChangedEventArgs : EventArgs
    {
        private int _pageIndex;

        public PageChangedEventArgs(int pageIndex)
        {
            _pageIndex = pageIndex;
        }

        public int PageIndex
        {
            get { return _pageIndex; }
        }
    }
}
