/*
 * One selectable target: several forms of its name, an unavailability reason, information text,
 * and the target model it stands for.
 */
using TargetWizard.TargetModels;

namespace TargetWizard.TargetPages.SelectTargetPage.TargetEntries
{
    public interface ITargetEntry
    {
        string Name { get; }
        string ShortName { get; }
        string DetailedName { get; }
        string DisplayNameSeries { get; }
        string DisplayNameModel { get; }
        string UnavailableReason { get; }
        string Information { get; }
        ITargetModel Model { get; }
    }
}
