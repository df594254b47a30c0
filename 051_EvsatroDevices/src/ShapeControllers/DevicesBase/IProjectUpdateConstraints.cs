using _3S.ElreVia.Core.Device;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// All devices and modules that requires filtering of 
    /// which device the current panel project can be transferred to
    /// </summary>
    public interface IProjectUpdateConstraints
    {
        /// <summary>
        /// Gets an indication whether or not the current panel's project can be transferred the passed device, if a project isn't compatible when updating
        /// it is possible to set errors and warnings to prohibit transferring the project
        /// </summary>
        /// <param name="deviceIdentificaiton">the device we are asking whether updating to is valid</param>
        /// <returns>bool</returns>
        bool CanUpdateToPlc(IDeviceIdentification deviceIdentificaiton);
    }
}
