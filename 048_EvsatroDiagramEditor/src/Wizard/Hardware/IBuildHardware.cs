using _3S.ElreVia.Core.Device;
using DevicesShapeControllers.DevicesBase;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    /// <summary>
    /// Distributes the required modules across racks within slot and power-supply current limits,
    /// returning each rack with the modules placed in it. The two Execute overloads take the same
    /// inputs, except that the rack comes either as an IRackBase device or as an IRackModel
    /// description. The power supply choice and its redundancy flag are passed with the modules so
    /// both overloads work from the same inputs.
    /// </summary>
    public interface IBuildHardware
    {
        /// <summary>
        /// Executes the specified target identification.
        /// </summary>
        /// <param name="targetIdentification">The target identification.</param>
        /// <param name="rackBase">The rack base.</param>
        /// <param name="powerSupplyIdentification">The power supply identification.</param>
        /// <param name="isPowerSupplyRedundant">if set to <c>true</c> [is power supply redundant].</param>
        /// <param name="requiredModules">The required modules.</param>
        IList<IRequiredRack> Execute(IDeviceIdentification targetIdentification,
                                                IRackBase rackBase,
                                                IDeviceIdentification powerSupplyIdentification,
                                                bool isPowerSupplyRedundant,
                                                IList<IRequiredModule> requiredModules);

        /// <summary>
        /// Executes the specified target identification.
        /// </summary>
        /// <param name="targetIdentification">The target identification.</param>
        /// <param name="rackModel">The rack model.</param>
        /// <param name="powerSupplyIdentification">The power supply identification.</param>
        /// <param name="isPowerSupplyRedundant">if set to <c>true</c> [is power supply redundant].</param>
        /// <param name="requiredModules">The required modules.</param>
        IList<IRequiredRack> Execute(IDeviceIdentification targetIdentification,
                                                IRackModel rackModel,
                                                IDeviceIdentification powerSupplyIdentification,
                                                bool isPowerSupplyRedundant,
                                                IList<IRequiredModule> requiredModules);
    }
}
