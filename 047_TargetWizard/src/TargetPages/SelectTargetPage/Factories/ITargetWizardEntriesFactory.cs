/*
 * Produces the target entries listed on the select-target page.
 */
using System.Collections.Generic;
using TargetWizard.TargetPages.SelectTargetPage.TargetEntries;

namespace TargetWizard.TargetPages.SelectTargetPage.Factories
{
    public interface ITargetWizardEntriesFactory
    {
        IEnumerable<ITargetEntry> Create();
    }
}
