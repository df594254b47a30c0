/*
 * Pairs a rack model with a list of required modules.
 */
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    public interface IRequiredRack
    {
        IRackModel Model { get; }
        IList<IRequiredModule> Modules { get; }
    }
}
