/*
 * Returns the rack models available for a target device identification as a list of RackBase.
 */
using _3S.ElreVia.Core.Device;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Services.Rack
{
    public interface INextoRackModelsProvider
    {
        IList<RackBase> GetRacks(IDeviceIdentification targetIdentification);
    }
}
