/*
 * Builds a distribute context from a target model, a rack and the list of required modules.
 */
using DevicesShapeControllers.DevicesBase;
using TargetWizard.TargetModels;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Hardware.Contexts
{
    public interface IDistributeContextFactory
    {
        IDistributeContext Create(ITargetModel targetModel, IRackBase rackBase, IList<IRequiredModule> requiredModules);
    }
}
