namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Provides the required functionalities to check the available for a project.
    /// </summary>
    /// <remarks>The purpose of this interface is to provide a way to restrict the availability of a Shape Controller with respect to the list of available profiles. It provides the infrastructure to check if a profile is available for a specific CPU in this manner.</remarks>
    public interface IProfileConstraints : ICpuBase
    {
        /// <summary>
        /// Returns true if the profile is available for the project.
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        /// <returns>True if the profile is available for the project.</returns>
        bool IsProfileAvailableForCpu(string profileName);
    }
}
