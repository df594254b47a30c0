using _3S.ElreVia.Core.Device;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Provides the specific functionality
    /// to check targets against project target constraints on update.
    /// </summary>
    /// <remarks>The purpose of this interface is to provide an infrastructure to check
    /// if an update of the project device to a specific PLC is possible.</remarks>
    public interface IProjectUpdateConstraints
    {
        /// <summary>
        /// Asks the Shape Controller if the project can be updated the passed PLC.
        /// </summary>
        bool CanUpdateToPlc(IDeviceIdentification deviceIdentificaiton);
    }
}
