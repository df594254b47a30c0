/*
 * Looks up the rack position of the object an ObjectRef points to.
 */
using CodeObject;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices
{
    public interface INextoRacksInformation
    {
        IRackPosition GetRackPosition(ObjectRef objRef);
    }
}
