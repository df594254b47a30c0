/*
 * Hooks into the object manager so that added or modified objects trigger the device parameter
 * updaters. Each updater checks the stub's type itself and returns early when it does not apply,
 * so the handlers can pass any stub. Adding an object under a PLC chooses between two update sets.
 * One uses target-setting defaults while an add-device command runs for a non-Nexto PLC; the other
 * also copies Nexto CPU settings.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeObject;
using Evsatro.DiagramEditor.Specials.UpdateDeviceParameters;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Specials.DeviceParameters
{
	[TypeGuid("{afc5d2e5-7d73-4970-bf7c-92ed362128c7}")]
	[SystemInterface("Evsatro.DiagramEditor.Specials.UpdateDeviceParameters")]
	public class UpdateDeviceParameters : ISystemInstanceRequiresInitialization
	{
		public void OnAllSystemInstancesAvailable()
		{
			AP.ObjectManager.ObjectAdded += this.OnObjectAdded;
			AP.ObjectManager.ObjectModified += this.OnObjectModified;
		}

		private void OnObjectAdded(object sender, ObjectEventArgs e)
		{
			var devStub = AP.ObjectManager.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
			var plcDevIdent = devStub.GetPlcDeviceIdentificationFrom();
			// Objects for which no PLC device identification can be derived are ignored.
			if (plcDevIdent == null)
				return;
			var hasNexto = NextoDeviceHelper.HasNextoPlcDevice(devStub);
			// The Weldera set runs only while an add-device command is executing and there is no
			// Nexto PLC. An add outside that command, or any Nexto add, takes the Nexto set.
			if (AP.Deps.CommandMonitor.IsAddDeviceExecuting && !hasNexto)
			{
				this.UpdateWelderaParameters(devStub, plcDevIdent);
			}
			else
			{
				this.UpdateNextoParameters(devStub, plcDevIdent);
			}
		}

		private void OnObjectModified(object sender, ObjectModifiedEventArgs e)
		{
			var devStub = AP.ObjectManager.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);

			// Proceeds only for explicit connectors or objects with a Nexto PLC. It then refreshes
			// the Ethernet and Modbus interface settings of each child, since those copy values
			// from their parent connector or the Nexto CPU.
			if (!devStub.IsType<IExplicitConnector>() && !NextoDeviceHelper.HasNextoPlcDevice(devStub)) return;

			foreach (var childDevice in devStub.GetChildren())
			{
				UpdateEthernetParameters.UpdateNextoParameters(childDevice);
				UpdateModbusInterfaceParameters.UpdateParameters(childDevice);
			}
		}

		private void UpdateNextoParameters(IMetaObjectStub devStub, IDeviceIdentification plcDevIdent)
		{
			ModbusTcpMasterParameterUpdater.UpdateParameters(devStub);
			ModbusComPortParameterUpdater.UpdateParameters(devStub);
			UpdateEthernetParameters.UpdateNextoParameters(devStub);
			UpdateModbusInterfaceParameters.UpdateParameters(devStub);
			UpdateEthercatMasterParameters.UpdateParameterEthercat(devStub, plcDevIdent);
		}

		/// <summary>
		/// Unlike the Nexto set, Ethernet values come from target defaults for adapter A, and the
		/// Modbus interface update is not run.
		/// </summary>
		private void UpdateWelderaParameters(IMetaObjectStub devStub, IDeviceIdentification plcDevIdent)
		{
			ModbusTcpMasterParameterUpdater.UpdateParameters(devStub);
			ModbusComPortParameterUpdater.UpdateParameters(devStub);
			UpdateEthernetParameters.UpdateWelderaParameters(devStub, plcDevIdent, true);
			UpdateEthercatMasterParameters.UpdateParameterEthercat(devStub, plcDevIdent);
		}
	}
}
