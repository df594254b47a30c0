/*
 * Select-target page: a selected entry, possibly null, and an event tied to selection changes.
 */
using System;
using TargetWizard.TargetPages.SelectTargetPage.TargetEntries;

namespace TargetWizard.TargetPages.SelectTargetPage
{
    public interface ISelectTargetViewModel : IWizardPage
    {
        event EventHandler? TargetSelectedChanged;
        ITargetEntry? SelectedTarget { get; set; }
    }
}
