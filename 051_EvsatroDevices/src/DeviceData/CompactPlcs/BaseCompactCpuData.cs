namespace Evsatro.Devices.DeviceData.CompactPlcs
{
	using System;
	using System.Xml.Serialization;
	using _3S.ElreVia.DeviceObject;
	using Evsatro.Devices.Configurations.Helpers;
	using Evsatro.Devices.DeviceData.DevicesBase;
	using Evsatro.Devices.ShapeControllers.DevicesBase;
	using Evsatro.Devices.Verification;
	using Evsatro.Utilities.IecVar;

	/// <summary>
	/// Base whatever Compact Plcs CPU data for device.
	/// </summary>
	public class BaseCompactCpuData : DeviceDataBase, ICpuDevice, IVerifiableOnCompilation
	{
		/// <summary>
		/// Parameterless constructor for XML serialization, which creates instances without
		/// arguments.
		/// </summary>
		public BaseCompactCpuData()
		{

		}

		public BaseCompactCpuData(Guid uniqueId, Configuration configuration)
			: base(uniqueId, configuration)
		{

		}

		/// <summary>
		/// Gets the CPU type (cpu, communicationmodule, etc).
		/// </summary>
		public int CPUConnectorModuleType
		{
			// Fixed value, identical to the one in BaseDataloggerCpuData.
			get { return 63004; }
		}

		/// <summary>
		/// Gets the diagnostic information.
		/// </summary>
		[XmlIgnore]
		public override IecVariableRange DiagInfo
		{
			// Diagnostic area handling is delegated to CpuDeviceMethods, shared with the
			// datalogger CPU base.
			get { return CpuDeviceMethods.GetDiagInfo(this); }
			set { CpuDeviceMethods.SetDiagInfo(this, value); }
		}

		/// <summary>
		/// Gets the size of the diag info in bytes.
		/// </summary>
		[XmlIgnore]
		public override int DiagInfoSize
		{
			get { return CpuDeviceMethods.GetDiagInfoSize(this); }
		}

		/// <summary>
		/// Gets the diagnostic variable name connector.
		/// </summary>
		[XmlIgnore]
		protected override IConnector DiagVariableNameConnector
		{
			get { return CpuDeviceMethods.GetDiagVariableNameConnector(this); }
		}

		/// <summary>
		/// Verify above device and channels.
		/// </summary>
		/// <param name="verifier">The verifier.</param>
		/// <param name="afterCompile">if set to <c>true</c> [after compile].</param>
		public void Verify(Evsatro.DiagramEditor.Verifications.IVerifier verifier, bool afterCompile)
		{
			// Nothing is checked after compilation.
			if (afterCompile)
			{
				return;
			}

			// Only the interval task configuration is checked; this CPU has no slot or channel
			// checks.
			DeviceHelper.VerifyIntervalTaskConfiguration(false);
		}
	}
}
