namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Base interface for all profile constraints between a device and a profile
    /// </summary>
    /// <remarks>
    /// CPU devices implment this interface to enumerate profiles for which is it valid and also which CPU module is used
    /// for the profile. All the module according to the fromula the given CPU device must by capable of hosting the module
    /// meaning it must have the CpuModuleOsLibrary string
    /// </remarks>
    public interface IProfileConstraints : ICpuBase
    {
        /// <summary>
        /// The default profile
        /// </summary>
        string DefaultProfile { get; }

        /// <summary>
        /// Query to determine whether or not a profile is valid for this cpu device
        /// </summary>
        /// <param name="profileName">The profile name to query for</param>
        /// <returns>True if this profile is valid foe this cpu. false otherwise</returns>
        /// <remarks>
        /// CPU modules implment this interface to enumerate profiles for which is it valid and also which CPU module is used
        /// for the profile.
        /// </remarks>
        bool IsProfileAvailableForCpu(string profileName);
    }
}
