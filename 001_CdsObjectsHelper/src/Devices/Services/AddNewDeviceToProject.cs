/*
 * Adds a device under a parent object by running the host's add-device command, then finds the
 * object that the command created. The criteria overload picks a description from the repository
 * and passes its identification to the identification overload, which builds the command's string
 * arguments. The new object is found by comparing the project's object list before and after the
 * command, so nothing else may add objects under the same parent in between.
 */
using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CodeObject;
using CommunityToolkit.Diagnostics;
using DeviceService;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// Adds a device through the host's add-device command and gives the new device's reference.
    /// By criteria, the newest installed version that matches is taken.
    /// </summary>
    [TypeGuid("{8A2C4E6F-1B3D-4F5A-9C7E-2D4F6A8B0C1E}")]
    internal class AddNewDeviceToProject : IAddNewDeviceToProject
    {
        /// <summary>
        /// The command's arguments are the project handle, the parent guid, a fixed "-1", and the
        /// identification's type, id and version, followed by the name.
        /// </summary>
        private static readonly Guid AddDeviceCommandGuid = new Guid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}");

        public ObjectRef Execute(ObjectRef parentRef, string deviceName, MatchDeviceCriteria matchDeviceCriteria)
        {
            Guard.IsNotNull(matchDeviceCriteria, nameof(matchDeviceCriteria));

            var description = AP.Deps.DeviceRepository.GetAllDevices()
                .Where(d => matchDeviceCriteria(d.DeviceIdentification))
                .OrderByDescending(d => d.DeviceIdentification.Version, StringComparer.Ordinal)
                .FirstOrDefault();
            if (description == null)
                throw new ArgumentException("No installed device matches the criteria.", nameof(matchDeviceCriteria));
            return Execute(parentRef, deviceName, description.DeviceIdentification);
        }

        public ObjectRef Execute(ObjectRef parentRef, string deviceName, IDeviceIdentification deviceIdentification)
        {
            Guard.IsNotNull(deviceIdentification, nameof(deviceIdentification));

            // Without a name the device is named after its identification id.
            var name = deviceName ?? deviceIdentification.Id;
            // This snapshot, taken before the command runs, lets the new object's guid be found
            // afterwards as the difference between the two lists.
            var before = AP.Deps.ObjectMgr.GetAllObjects(parentRef.ProjectHandle);
            ((ICommandManager2)AP.Deps.Engine.CommandManager).ExecuteCommand(AddDeviceCommandGuid, new[]
            {
                parentRef.ProjectHandle.ToString(CultureInfo.InvariantCulture),
                parentRef.ObjectGuid.ToString(),
                "-1",
                deviceIdentification.Type.ToString(CultureInfo.InvariantCulture),
                deviceIdentification.Id,
                deviceIdentification.Version,
                name,
            });
            // Only new objects whose parent is the given parent count. First throws
            // InvalidOperationException when the command added nothing there.
            var added = AP.Deps.ObjectMgr.GetAllObjects(parentRef.ProjectHandle).Except(before)
                .First(g => AP.Deps.ObjectMgr.GetMetaObjectStub(parentRef.ProjectHandle, g).ParentObjectGuid == parentRef.ObjectGuid);
            return new ObjectRef(parentRef.ProjectHandle, added);
        }
    }
}
