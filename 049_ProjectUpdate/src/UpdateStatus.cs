/*
 * Answers update-status queries through IUpdateStatus and ITargetUpdateInformationProvider by
 * reading the static state of UpdateProjectActiveApplication on every access. It keeps no state of
 * its own.
 */
using _3S.ElreVia.Core.Components;

namespace ProjectUpdate
{
    [TypeGuid("{D40915D6-F404-456A-9C6D-9437EF05A434}")]
    internal sealed class UpdateStatus : IUpdateStatus, ITargetUpdateInformationProvider
    {
        public bool IsExecuting => UpdateProjectActiveApplication.IsExecuting;
        public bool IsNoUiExecuting => UpdateProjectActiveApplication.IsNoUiExecuting;
        public _3S.ElreVia.DeviceObject.IDeviceDescription NewPlcDescription => UpdateProjectActiveApplication.NewPlcDescription;
        public string NewProfileName => UpdateProjectActiveApplication.NewProfileName;
    }
}
