/*
 * Pairs a module model with how many of that module are needed and precomputes their total slot
 * size; Split divides the count between two new instances of the same model.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware;

using System;
using System.Diagnostics;

using CommunityToolkit.Diagnostics;

[DebuggerDisplay("{this.Model.DisplayName} ({this.Count})")]
public class RequiredModule : IRequiredModule
{
    public RequiredModule(IModuleModel model, int count)
    {
        Guard.IsNotNull(model);
        Guard.IsGreaterThanOrEqualTo(count, 0);

        this.Model = model;
        this.Count = count;
        // Example: a model of 2 slots with count 3 gives 6, and count 0 gives 0.
        this.TotalSlotsSize = model.SlotsSize * count;
    }

    /// <inheritdoc />
    public IModuleModel Model { get; }

    /// <inheritdoc />
    public int Count { get; }

    /// <inheritdoc />
    public int TotalSlotsSize { get; }

    /// <inheritdoc />
    public (IRequiredModule Left, IRequiredModule Right) Split(int leftCount)
    {
        // leftCount may be 0 or Count, which leaves one side with count 0.
        Guard.IsBetweenOrEqualTo(leftCount, 0, this.Count);

        var rightCount = this.Count - leftCount;

        var left = new RequiredModule(this.Model, leftCount);
        var right = new RequiredModule(this.Model, rightCount);

        return (left, right);
    }
}
