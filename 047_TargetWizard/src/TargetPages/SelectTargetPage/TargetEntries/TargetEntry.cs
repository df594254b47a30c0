/*
 * Wraps a target model for display, passing its names through and carrying a separate description
 * as Information; only the model is checked for null.
 */
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetModels;

namespace TargetWizard.TargetPages.SelectTargetPage.TargetEntries;
internal class TargetEntry : ITargetEntry
{
    public TargetEntry(ITargetModel model, string description)
    {
        Guard.IsNotNull(model, nameof(model));

        Information = description;
        Model = model;
    }

    public string Name => Model.Name;

    public string ShortName => !string.IsNullOrEmpty(Model.ShortName) ? Model.ShortName : Name;

    public string DetailedName => Model.DetailedName;

    public string DisplayNameSeries => Model.Series;

    /// <summary>
    /// Removes every occurrence of the series text from ShortName, so series "XY " and short name
    /// "XY 200" give "200".
    /// </summary>
    public string DisplayNameModel
    {
        get
        {
            if (!string.IsNullOrEmpty(DisplayNameSeries))
            {
                return ShortName.Replace(DisplayNameSeries, string.Empty);
            }

            return ShortName;
        }
    }

    public string Information { get; }

    public ITargetModel Model { get; }

    public string UnavailableReason => Model.UnavailableReason;
}
