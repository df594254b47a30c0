/*
 * Keeps a list of object GUIDs whose removal the object manager must refuse. The instance hooks
 * the object manager's events, either at once if the manager is already available or as soon as it
 * is created. Each added or loaded object is looked up as a device and recorded if its categories
 * include one of the listed categories. Removing a recorded object is cancelled with a message
 * that names it, and closing a project empties the list. Other code asks through the static
 * IsUndeletableDevice, which answers false when no system instance exists.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::Evsatro.Devices;
    using global::Evsatro.Resources;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using Evsatro.Utilities;

    /// <summary>
    /// Contains a list of Guids which points to devices that should not be deleted with regular
    /// <code>Command.Delete</code> Command <seealso cref="ExtensionBasedPlugin.OnObjectRemoving"/>
    /// </summary>
    [TypeGuid("{1DB5A8D0-38D4-4416-B004-7AF45FF331D6}")]
    [SystemInterface("UndeletableDevices")]
    public class UndeletableDevices
    {
        private static readonly Type UndeletableDevicesType = typeof(UndeletableDevices);
        /// <summary>
        /// The GUID is taken from this class's own TypeGuid attribute.
        /// </summary>
        private static readonly Guid TypeGuid = TypeGuidAttribute.FromType(UndeletableDevicesType).Guid;

        /// <summary>
        /// A device that matches any one of these categories is recorded.
        /// </summary>
        private static readonly int[] UndeletableCategories =
            new[]
            {
                4102,
                4096,
                43000,
                40064
            };

        /// <summary>
        /// One list shared by all projects; MakeDeviceAsUndeletable keeps it free of duplicates,
        /// and any ProjectClosed event clears it completely.
        /// </summary>
        private List<Guid> _undeletableObjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndeletableDevices"/> class.
        /// </summary>
        public UndeletableDevices()
        {
            this._undeletableObjects = new List<Guid>();

            // Binding in the constructor hooks the events as soon as the instance exists.
            this.BindSystemEvents();
        }

        /// <summary>
        /// Gets the current instance of <see cref="UndeletableDevices"/>.
        /// </summary>
        public static UndeletableDevices Instance
        {
            get
            {
                // Returns null rather than creating an instance when the factory reports none
                // under this type's simple name.
                return ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                        UndeletableDevicesType.Name)
                    ? ComponentManager.Singleton.InstanceFactory.GetSystemInstance<UndeletableDevices>()
                    : null;
            }
        }

        /// <summary>
        /// Determines if a device is defined as undeletable.
        /// </summary>
        /// <param name="deviceId">Identifier of the device.</param>
        /// <returns>True when the device can not be deleted.</returns>
        public static bool IsUndeletableDevice(Guid deviceId)
        {
            var undeletableDevices = Instance;
            // Without an instance nothing has been recorded, so every device counts as deletable.
            return undeletableDevices != null && undeletableDevices.IsUndeletable(deviceId);
        }

        /// <summary>
        /// Determines if a device is defined as undeletable.
        /// </summary>
        /// <param name="deviceId">Identifier of the device.</param>
        /// <returns>True when the device can not be deleted.</returns>
        public bool IsUndeletable(Guid deviceId)
        {
            return this._undeletableObjects.Contains(deviceId);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        private void BindSystemEvents()
        {
            // The object manager is looked up by its full type name. If it is already available,
            // the handlers are attached at once.
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IObjectManager).FullName))
            {
                this.AttachToObjectManager();
            }
            else
            {
                // Otherwise each newly created system instance triggers a check until the object
                // manager appears.
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated +=
                    this.OnSystemInstanceCreated;
            }
        }

        private void OnSystemInstanceCreated(object sender, EventArgs e)
        {
            if (ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(
                typeof(IObjectManager).FullName))
            {
                // Unsubscribing before attaching keeps later instance creations from attaching the
                // handlers a second time.
                ComponentManager.Singleton.InstanceFactory.SystemInstanceCreated -=
                    this.OnSystemInstanceCreated;

                this.AttachToObjectManager();
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        private void AttachToObjectManager()
        {
            AP.Deps.ObjectMgr.ObjectAdded += this.OnObjectAdded;
            AP.Deps.ObjectMgr.ObjectLoaded += this.OnObjectLoaded;
            AP.Deps.ObjectMgr.ObjectRemoving += this.OnObjectRemoving;
            AP.Deps.ObjectMgr.ProjectClosed += this.OnProjectClosed;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        private void MakeDeviceAsUndeletable(Guid deviceGuid)
        {
            // Keeps the list free of duplicates when a device matches several categories, or is
            // both added and loaded.
            if (!this.IsUndeletable(deviceGuid))
            {
                this._undeletableObjects.Add(deviceGuid);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        private void MakeDeviceAsUndeletable(int projectHandle, Guid deviceGuid)
        {
            var device = CoDeSysDeviceHelper.GetDevice(projectHandle, deviceGuid);

            // When no device is returned, nothing is recorded.
            if (device != null)
            {
                var categories = device.DeviceInfo.Categories;
                foreach (var undeletableCategory in UndeletableCategories)
                {
                    if (DeviceCategories.HasCategory(categories, undeletableCategory))
                    {
                        this.MakeDeviceAsUndeletable(device.MetaObject.ObjectGuid);
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        private void OnObjectRemoving(object sender, ObjectCancelEventArgs e)
        {
            // Only recorded GUIDs are blocked; the object is read just to put its name into the
            // message.
            if (this.IsUndeletable(e.ObjectGuid))
            {
                var metaObject = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);

                e.Cancel(
                    new CancelException(
                        Strings.UndeletableDevices_CannotDelDevice,
                        metaObject.Name));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        private void OnProjectClosed(object sender, ProjectClosedEventArgs e)
        {
            // Clears every entry, whichever project closed.
            this._undeletableObjects.Clear();
        }

        private void OnObjectLoaded(object sender, _3S.ElreVia.Core.Objects.ObjectEventArgs e)
        {
            // Loaded objects go through the same category check as added ones, so devices in
            // opened projects are recorded too.
            this.MakeDeviceAsUndeletable(e.ProjectHandle, e.ObjectGuid);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        private void OnObjectAdded(object sender, _3S.ElreVia.Core.Objects.ObjectEventArgs e)
        {
            // Newly inserted objects are recorded through the same category check.
            this.MakeDeviceAsUndeletable(e.ProjectHandle, e.ObjectGuid);
        }
    }
}
