/*
 * Pairs a rack model with the modules placed in it. The modules are copied into a read-only list,
 * so later changes to the source collection do not reach the rack.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware;

using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Diagnostics;

internal class RequiredRack : IRequiredRack
{
    public RequiredRack(IRackModel model, IEnumerable<IRequiredModule> modules)
    {
        Guard.IsNotNull(model);
        Guard.IsNotNull(modules);

        this.Model = model;
        this.Modules = modules.ToList().AsReadOnly();
    }

    public IRackModel Model { get; }

    public IList<IRequiredModule> Modules { get; }
}
