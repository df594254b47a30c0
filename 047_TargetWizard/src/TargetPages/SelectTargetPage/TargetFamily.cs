/*
 * Groups target entries under one name and keeps FilteredTargets, the list that is shown, as
 * either a case-insensitive name match over Targets or a full copy of it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using TargetWizard.TargetPages.SelectTargetPage.TargetEntries;

namespace TargetWizard.TargetPages.SelectTargetPage;

public class TargetFamily
{
    public TargetFamily(string name)
    {
        Name = name;
        Targets = new ObservableCollection<ITargetEntry>();
        FilteredTargets = new ObservableCollection<ITargetEntry>();
    }

    public string Name { get; set; }

    public ObservableCollection<ITargetEntry> Targets { get; }

    public ObservableCollection<ITargetEntry> FilteredTargets { get; }

    public void Filter(string filterText)
    {
        FilteredTargets.Clear();
        // filterText must not be null. For "10", the targets "A10" and "B20" leave only "A10".
        foreach (var target in Targets.Where(target => target.Name.ToUpperInvariant().Contains(filterText.ToUpperInvariant())))
        {
            FilteredTargets.Add(target);
        }
    }

    public void ResetFilter()
    {
        FilteredTargets.Clear();

        foreach (var t in Targets)
        {
            FilteredTargets.Add(t);
        }
    }
}
