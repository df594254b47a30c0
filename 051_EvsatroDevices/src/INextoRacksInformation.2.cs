using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices
{
    /// <summary>
    /// Resolves a CODESYS object reference to its rack number, slot and rack size.
    /// </summary>
    public interface INextoRacksInformation
    {
        /// <summary>
        /// Finds a Rack position.
        /// </summary>
        /// <returns>
        /// The <see cref="IRackPosition"/>.
        /// </returns>
        IRackPosition GetRackPosition(CodeObject.ObjectRef objRef);
    }
}
