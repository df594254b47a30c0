namespace Modbus.Client
{
	using CodeBase.DeviceBinding;
	using CodeBase.Gvl;
	using Protocols.Diagnostic;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.VarDeclObject;

	/// <summary>
	/// Atualiza uma variável diagnostica do dispositivo.
	/// </summary>
	[TypeGuid("{cec6d3d8-48a7-440c-9071-2c01beb2fe05}")]
	[SystemInterface("Modbus.Client.UpdateDiagnosticVariable")]
	public class UpdateDiagnosticVariable : BaseUpdateDiagnosticVariable
	{
		#region Public Methods

		/// <summary>
		/// Obtém a lista de variáveis de sistema atual do projeto.
		/// </summary>
		/// <returns>Lista de variáveis de sistema atual do projeto.</returns>
		public override IEnumerable<IVarDeclaration> GetSystemVariables()
		{
			// Only binding types from this assembly that implement IDeviceDiagnostic are
			// registered, so devices of other kinds are never loaded or given a diagnostic
			// variable.
			DeviceAdapter deviceAdapter = new DeviceAdapter();
			Type deviceBindingType = typeof(IDeviceDiagnostic);
			IEnumerable<IDeviceBinding> devices;
			foreach (Type type in DeviceBindingScan.GetTypesFromAssembly(this.GetType().Assembly))
			{
				if (deviceBindingType.IsAssignableFrom(type))
				{
					deviceAdapter.AddDeviceBindType(type);
				}
			}

			IProject project = SystemInstances.Engine.Projects.PrimaryProject;
			int projectHandle = project.Handle;
			devices = deviceAdapter.LoadDevices(projectHandle, false, true);
			foreach (var device in devices)
			{
				// A loaded device that is not IDeviceDiagnostic is skipped and yields no
				// declaration.
				var dev = device as IDeviceDiagnostic;
				if (dev == null)
				{
					continue;
				}

				// The active application is checked per device; when it does not exist as an
				// object, no variable is produced for any device.
				Guid selfGuid = project.ActiveApplication;
				if (SystemInstances.ObjectMgr.ExistsObject(projectHandle, selfGuid))
				{
					bool separateVariables = BaseUpdateDiagnosticVariable.StoreDiagnosticVariableInstance.IsSeparateDiagnosticVariables;
					// The enumeration name follows the separate-variables setting, e.g. device
					// "Dev1" gives "System_Diagnostics.DG_Dev1" or "Diagnostics.DG_Dev1".
					string enumerationName = separateVariables ? "System_Diagnostics" : "Diagnostics";
					string variableName = string.Format("DG_{0}", device.MetaObject.Name);
					string path = string.Format("{0}.{1}", enumerationName, variableName);
					string varType = deviceAdapter.GetCustomTag(device, "DiagnosticVarType");
					// The device is saved only when its stored path differs by ordinal comparison,
					// so repeated scans do not rewrite unchanged devices.
					if (!dev.DiagnosticVariable.Equals(path, StringComparison.Ordinal))
					{
						dev.DiagnosticVariable = path;
						deviceAdapter.SaveDevice(device);
					}

					// Because this is an iterator, the save above runs only as the caller
					// enumerates; a partial enumeration leaves later devices unsaved.
					yield return new GvlVarDeclaration(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", enumerationName, variableName), varType);
				}
			}
		}

		/// <summary>
		/// Verifica se deve realizar a atualização da variavel diagnostica.
		/// </summary>
		/// <param name="projectHandle">Manipulador de projeto.</param>
		/// <param name="objectGuid">GUID do objeto que a ser realizado ações na variavel.</param>
		/// <returns>Verdadeiro se uma das ações deverá ser realizada em uma variavel diagnostica; caso contrario Falso.</returns>
		public override bool IsUpdateDiagnosticVariable(int projectHandle, Guid objectGuid)
		{
			// Every binding type in the assembly is registered here, not just diagnostic ones, so
			// any binding under the object triggers an update.
			IEnumerable<Type> types = DeviceBindingScan.GetTypesFromAssembly(this.GetType().Assembly);

			DeviceAdapter deviceAdapter = new DeviceAdapter();
			deviceAdapter.AddDeviceBindType(types.ToArray());
			IEnumerable<IDeviceBinding> devices = deviceAdapter.LoadDevices(projectHandle, objectGuid, false);

			return devices.Any();
		}
		#endregion
	}
}
