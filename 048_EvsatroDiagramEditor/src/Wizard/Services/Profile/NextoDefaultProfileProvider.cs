/*
 * Returns the default profile name of the CPU device behind a target, or an empty string when that
 * device declares no profile constraints.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.DiagramEditor.Wizard.Services.Profile
{
    [TypeGuid("{A372FF30-EC47-4BB2-BC4E-DD4F4E519FF9}")]
    internal class NextoDefaultProfileProvider : INextoDefaultProfileProvider
    {
        /// <summary>
        /// Expects a non-null identification, since its Id is read directly; a device that is not
        /// found gives null, which fails the pattern test and gives an empty string.
        /// </summary>
        public string GetDefaultProfile(IDeviceIdentification targetIdentification)
        {
            var cpuId = CoDeSysDeviceHelper.GetCpuIdByTargetId(targetIdentification.Id, false);
            var device = DeviceBuilder.FindDeviceById(cpuId);

            return device is IProfileConstraints profileConstraints
                ? profileConstraints.DefaultProfile
                : string.Empty;
        }
    }
} 
