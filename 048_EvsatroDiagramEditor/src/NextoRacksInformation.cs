/*
 * Answers rack position queries by looking up the configured device for an object reference and
 * returning it as an IRackPosition.
 */
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using _3S.ElreVia.Core.Components;
using CodeObject;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{E020EF4D-46D0-4732-AF21-B45E27529EED}")]
    class NextoRacksInformation : INextoRacksInformation
    {
        public IRackPosition GetRackPosition(ObjectRef objRef)
        {
            return GetModuleDataBase(objRef);
        }

        private ModuleDataBase GetModuleDataBase(ObjectRef objRef)
        {      
            // The hard cast throws InvalidCastException when the found device is not a
            // ModuleDataBase, while a null result passes through as null.
            return (ModuleDataBase)Configuration.FindDevice(objRef);
        }
    }
}
