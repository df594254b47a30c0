using System;

namespace TargetWizard.TargetPages.PageService
{
    public class WizardPageValueEventArgs : EventArgs
    {
        public WizardPageValueEventArgs(string pageId)
        {
            PageId = pageId;
        }

        public string PageId { get; }
    }
}
