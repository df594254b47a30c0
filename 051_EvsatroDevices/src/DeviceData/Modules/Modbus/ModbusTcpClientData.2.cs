/*
 * Data for a Modbus TCP client device. Each constructor passes the identifier "1026 F002" to
 * ModbusDataBase, and IsSerial is false. GetVarDeclaration builds the declaration from the
 * connector whose module type equals the device identification's Type. Verify runs only before
 * compile. It first applies the base Modbus checks, then walks the device's direct sub-objects.
 * For each child connector with module type 43112 and interface Nexto.MB_CLIENT, it validates the
 * value of parameter 3 as an IP address and reports failures against the client device.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Xml.Serialization;

using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.VarDeclObject;

using CodeBase.Helper;

using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    [System.Serializable]
    public class ModbusTcpClientData : ModbusDataBase
    {
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpClientData()
            : base(@"1026 F002")
        {
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpClientData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration, @"1026 F002")
        {
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpClientData(IDeviceObject device)
            : base(device, @"1026 F002")
        {
        }

        [XmlIgnore]
        protected override bool IsSerial
        {
            get
            {
                return false;
            }
        }

        public override IVarDeclaration GetVarDeclaration()
        {
            IDeviceObject deviceObject = DeviceObject;
            IConnector connector = ParameterHelper.GetConnector(deviceObject, deviceObject.DeviceIdentification.Type);
            return GetVarDeclaration(connector);
        }

        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // The after-compile pass adds no checks for this device.
            if (afterCompile)
            {
                return;
            }

            // Base Modbus data checks run before the per-slave address checks.
            VerifyModbusData(verifier, this);

            VerifyModbusDevices(verifier);
        }

        private void VerifyModbusDevices(IVerifier verifier)
        {
            IDeviceObject objParent = DeviceObject;
            // The project handle is reused to load each sub-object by its guid.
            int iProjectHandle = objParent.MetaObject.ProjectHandle;

            foreach (Guid subObjectGuid in objParent.MetaObject.SubObjectGuids)
            {
                // The direct cast requires every sub-object of this device to be an IDeviceObject.
                IDeviceObject subDevice = (IDeviceObject)AP.ObjectMgr.GetObjectToRead(iProjectHandle, subObjectGuid).Object;

                foreach (IConnector connector in subDevice.Connectors)
                {
                    // Slave connector with Nexto.MB_CLIENT interface.
                    if (connector.ModuleType == 43112 && connector.Interface == @"Nexto.MB_CLIENT" && connector.ConnectorRole == ConnectorRole.Child)
                    {
                        // Parameter id 3 on the matching connector holds the value checked below.
                        IParameter8 parameterOfSlave = ParameterHelper.GetConnectorParameter(3, connector);
                        IPAddress ip = null;
                        ErrorMessage em = null;
                        // CheckValidIPAddress receives the parameter's value and visible name and
                        // fills em when it returns false.
                        if (!NetworkHelper.CheckValidIPAddress(((IDataElement)parameterOfSlave).Value, ((IDataElement)parameterOfSlave).VisibleName, ref ip, ref em))
                        {
                            // The error is attached to the parent client's guid, not the slave's,
                            // so it appears on this device.
                            verifier.NotifyError(objParent.MetaObject.ObjectGuid, em.FullMessage);
                        }
                    }
                }
            }
        }
    }
}
