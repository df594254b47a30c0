/*
 * Reports whether a PLC, given as a metadata stub, is a redundant target by handing the stub to
 * RedundancyHelper.IsRedundantFrom and returning its answer.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Modbus.Server;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.ModbusServer
{
    [TypeGuid("{DE981FC0-0ABA-4D57-AFA4-90B6377D33A2}")]
    class ModbusServerOnRedundantTarget : IModbusServerOnRedundantTargets
    {
        public bool IsRedundantTarget(IMetaObjectStub plcStub)
        {
            return RedundancyHelper.IsRedundantFrom(plcStub);
        }
    }
}
