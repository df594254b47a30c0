/*
 * Checks the application's CAN setup before compile. It takes the first explicit CAN connector and
 * that connector's first child. If the child is the expected CAN bus device, it checks how many
 * devices hang under the child and whether the baudrate, bitrate list and mode parameters are
 * accepted. Every failed check reports an error against the child's object through the verifier.
 * VerifyAfterCompile does nothing.
 */
namespace Evsatro.DiagramEditor.Verifications
{
	using System;
	using System.Globalization;
	using System.Linq;

	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.DeviceObject;

	using CodeBase.Extensions;

	using CodeObject;

	using Evsatro.Devices;
	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.DiagramEditor;
	using StringsDiagramEditor = Evsatro.DiagramEditor.StringsLocal;

	[TypeGuid("{D550E35E-F355-4E45-A37F-E944DBCFEE4D}")]
	public class CanConstraintsVerifier : IProjectVerifier
	{
		/// <summary>
		/// Set at the start of VerifyBeforeCompile; the private checks read it, so they only work
		/// after that assignment.
		/// </summary>
		private IVerifier verifier;

		public void VerifyAfterCompile(IVerifier verifier)
		{

		}

		public void VerifyBeforeCompile(IVerifier verifier)
		{
			this.verifier = verifier;

			var connector = NextoDeviceHelper.GetExplicitConnectorsFrom(verifier.Context.ApplicationStub)
				.Where(conn => conn.IsExplicitConnector(CodeObject.Devicer.CanConnector))
				.FirstOrDefault();

			// No CAN connector, or one with no child: nothing to check.
			var connChild = connector?.GetChildren().FirstOrDefault();
			// The && short-circuits, so a child that is not a CAN bus gets only the
			// unsupported-child error and skips the count and parameter checks.
			if (connChild != null && VerifyIfConnectorChildIsCanBus(connChild))
			{
				VerifyNumberOfDevicesConnected(connChild);
				VerifyParameters(connChild);
			}
		}

		private bool VerifyIfConnectorChildIsCanBus(IMetaObjectStub connChild)
		{
			var isCanBus = connChild.IsDevice(CodeObject.Devicer.CanConnector, "181015");
			if (!isCanBus)
			{
				verifier.NotifyError(connChild.ObjectGuid,
					string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.CAN_ChildDeviceNotSupported, connChild.Name));
			}
			
			return isCanBus;
		}
		
		private void VerifyNumberOfDevicesConnected(IMetaObjectStub connChild)
		{
			// Zero or one sub-object passes; two or more raise one error.
			if (connChild.SubObjectGuids.Length > 1)
			{
				verifier.NotifyError(connChild.ObjectGuid,
					string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.CAN_NumberOfDevicesNotSupported, connChild.Name));
			}
		}

		private void VerifyParameters(IMetaObjectStub connChild)
		{
			var device = connChild.To<IDeviceObject>();
			var connector = device?.Connectors.GetConnector(CodeObject.Devicer.CanConnector);
			// With no device object or no CAN connector on it, the parameter checks end without
			// reporting anything.
			if (connector == null)
			{
				return;
			}

			var baudrateParameter = ParameterHelper.GetConnectorParameter(ParameterHelper.Devices.CAN.Baudrate, connector);
			var bitrateSettingsParameter = ParameterHelper.GetConnectorParameter(ParameterHelper.Devices.CAN.BitrateSettings, connector);
			
			// int.Parse throws on a non-numeric value; nothing here catches it.
			var baudrate = int.Parse(baudrateParameter.Value, CultureInfo.InvariantCulture);
			// A value such as "[125,250,500]" loses its brackets and splits into 125, 250 and 500.
			// A baudrate of 250 then passes and 800 fails.
			var bitrateSettings = bitrateSettingsParameter.Value
				.TrimStart('[')
				.TrimEnd(']')
				.Split(',')
				.Select(int.Parse)
				.ToArray();
			
			if (!bitrateSettings.Contains(baudrate))
			{
				verifier.NotifyError(connChild.ObjectGuid,
					string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.CAN_BaudRate_NotSupportedValue));
			}
			
			// This runs even when the baudrate is in the list, so one child can get both baudrate
			// errors.
			var isNX3008 = Finder.GetPlcDeviceFrom(connChild).IsDevice(ProductCategory.CCX, "160E A008");
			if (baudrate == 800 && isNX3008)
			{
				verifier.NotifyError(connChild.ObjectGuid,
					string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.CAN_BaudRate_NotSupportedValueByPlc, "NX3008"));
			}
			
			var modeParameter = ParameterHelper.GetConnectorParameter(ParameterHelper.Devices.CAN.Mode, connector);
			var mode = int.Parse(modeParameter.Value, CultureInfo.InvariantCulture);
			// Any mode other than 0 is reported.
			if (mode != 0)
			{
				verifier.NotifyError(connChild.ObjectGuid,
					string.Format(CultureInfo.InvariantCulture, StringsDiagramEditor.CAN_Network_NotSupportedValue));
			}
		}
	}
}
