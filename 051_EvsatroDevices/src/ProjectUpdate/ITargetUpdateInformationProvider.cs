using _3S.ElreVia.DeviceObject;

namespace ProjectUpdate
{
    /// <summary>
    /// Whether a target (device) update of the project is running, with or without the user interface.
    /// </summary>
    public interface ITargetUpdateInformationProvider
    {
        bool IsExecuting { get; }

        bool IsNoUiExecuting { get; }

        /// <summary>
        /// The description of the controller the running update moves the project to.
        /// </summary>
        IDeviceDescription NewPlcDescription { get; }

        /// <summary>
        /// The name of the profile the running update gives the project.
        /// </summary>
        string NewProfileName { get; }
    }
}
