/*
 * Wraps one module stub and reads its connector, its redundancy flag and its slot position once,
 * at construction, together with the number of slots an NX5001 takes, for the redundancy pairing
 * and checks.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

using CodeObject;

using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.DiagramEditor.Verifications.NX5001Verifiers
{
    public class DeviceVerifier
    {
        public DeviceVerifier(IMetaObjectStub deviceStub)
        {
            // The connector must be assigned first, because the slot and redundancy reads both
            // query it.
            this.Stub = deviceStub;
            this.CytatroConnector = this.GetCytatroConnector();
            this.SlotLength = (int)((ModuleBase)new NX5001()).Slots;
            this.Slot = this.GetSlotPosition();
            this.IsRedundant = this.IsDeviceRedundant();
        }

        public IMetaObjectStub Stub { get; set; }

        public IConnector CytatroConnector { get; set; }

        public bool IsRedundant { get; }

        public int Slot { get; }

        public int SlotLength { get; }

        private IConnector GetCytatroConnector()
        {
            return ParameterHelper.GetConnector(this.Stub.To<IDeviceObject>(false), 40065);
        }

        private bool IsDeviceRedundant()
        {
            // A value that cannot be read counts as not redundant.
            return AP.ParameterHelper.GetBoolValue(this.CytatroConnector, 2147483654L, false);
        }

        private int GetSlotPosition()
        {
            // A value that cannot be read gives slot 0.
            return AP.ParameterHelper.GetInt32Value(this.CytatroConnector, 1074855936L, 0);
        }
    }
}
