/*
 * Counting helpers for a device tree. One counts every descendant of a given device type under a
 * stub; the other two count under an Ethernet connector object, either its interface children of
 * one type or the devices of one type directly below those interfaces. Each child and grandchild
 * visited is read through the object manager and must be a device object.
 */
namespace Evsatro.Devices
{
    using System;
    using System.Linq;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeObject;

    public static class NativeProtocolsHelper
    {
        /// <summary>
        /// Extension method that counts matching descendants at all depths, as returned by
        /// GetDescendants with ParentOptions.IgnoreUserDefined.
        /// </summary>
        public static int CountDeviceInParent(this IMetaObjectStub parentStub, int deviceType)
        {
            return parentStub.GetDescendants(ParentOptions.IgnoreUserDefined).Where(s => s.IsDevice(deviceType)).Count();
        }

        /// <summary>
        /// Scans exactly two levels: children whose Type equals interfaceCategory, then their
        /// children whose Type equals deviceCategory. Two matching interfaces holding three
        /// matching devices each give 6; devices under other interfaces or deeper are not counted.
        /// </summary>
        public static int CountInConnector(int projectHandle, IMetaObject ethernetConnector, int interfaceCategory, int deviceCategory)
        {
            int count = 0;

            foreach (Guid childGuid in ethernetConnector.SubObjectGuids)
            {
                IMetaObject childEthInterface = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, childGuid);

                if ((childEthInterface.Object as IDeviceObject).DeviceIdentification.Type == interfaceCategory)
                {
                    foreach (Guid grandChildGuid in childEthInterface.SubObjectGuids)
                    {
                        IMetaObject grandChildDevice = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, grandChildGuid);
                        IDeviceIdentification devIdentification = (grandChildDevice.Object as IDeviceObject).DeviceIdentification;
                        if (devIdentification.Type == deviceCategory)
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Counts only direct children of the connector whose Type equals interfaceCategory; their
        /// own children are not examined.
        /// </summary>
        public static int CountInterfacesInConnector(int projectHandle, IMetaObject ethernetConnector, int interfaceCategory)
        {
            int count = 0;

            foreach (Guid childGuid in ethernetConnector.SubObjectGuids)
            {
                IMetaObject childEthInterface = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, childGuid);

                IDeviceIdentification devIdentification = (childEthInterface.Object as IDeviceObject).DeviceIdentification;
                if (devIdentification.Type == interfaceCategory)
                {
                    count++;
                }
            }

            return count;
        }
    }
}
