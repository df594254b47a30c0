/*
 * Creates module models and required-module entries, either from an explicit device type and id or
 * from a module base type passed as the generic argument.
 */
using DevicesShapeControllers.DevicesBase;

namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    public interface IHardwareFactory
    {
        IModuleModel CreateModuleModel(int deviceType, string deviceId, ModuleType moduleType);
        /// <summary>
        /// Pairs a module model with the number of modules required.
        /// </summary>
        IRequiredModule CreateRequiredModule(IModuleModel moduleModel, int count);
        IModuleModel CreateModuleModelFor<TModuleBase>(ModuleType moduleType) where TModuleBase : IModuleBase;
        IRequiredModule CreateRequiredModuleFor<TModuleBase>(ModuleType moduleType, int cout) where TModuleBase : IModuleBase;
    }
}
