/*
 * Hosts the CPU device editor's four pages: the parameters page, the bus-event page, the
 * synchronism page and the SOE page. Reload builds the pages on its first call and refreshes them
 * on every call. Save writes the pages that take an explicit save.
 */
#region Using directives

using _3S.ElreVia.Core.Components;

#endregion Using directives

namespace Evsatro.DiagramEditor.Plugin.ModulePages.CPU
{
	/// <summary>
	/// Editor de dispositivo que representa o NX30XX.
	/// </summary>
	[TypeGuid("{58e3eb57-5785-4845-a8d7-4229a1ebeb8c}")]
	public class CpuDeviceEditor : BaseConfigurationEditor
	{
		#region Fields and Properties

		private CpuParametersPage _cpuParametersPage;
		private CpuBusEventConfigurationPage _cpuInterruptPage;
		private CpuSynchronismPage _cpuSNPTPage;
		private CpuSoeConfigurationPage _cpuSoeConfigurationPage;

		#endregion Fields and Properties

		#region IDeviceEditor Members

		public override void Reload()
		{
			// create pages once:
			if (null == Pages)
			{
				// Pages are built only while Pages is null. The module type comes from the
				// connector at index 2 of the read-only device object, and the same value goes to
				// three of the pages.
				int moduleType = DeviceEditorFrame.GetDeviceObject(false).Connectors[2].ModuleType;
				_cpuParametersPage = new CpuParametersPage(DeviceEditorFrame, moduleType);
				_cpuSoeConfigurationPage = new CpuSoeConfigurationPage(DeviceEditorFrame, moduleType);
				_cpuInterruptPage = new CpuBusEventConfigurationPage();
				_cpuSNPTPage = new CpuSynchronismPage(DeviceEditorFrame, moduleType);
				// create the collection of pages.
				Pages = new _3S.ElreVia.DeviceEditor.IEditorPage[] { _cpuParametersPage, _cpuInterruptPage, _cpuSNPTPage, _cpuSoeConfigurationPage };
			}
			_cpuParametersPage.Reload();
			_cpuInterruptPage.Reload();
			_cpuSNPTPage.Reload();
			_cpuSoeConfigurationPage.Reload();
		}

		/// <summary>
		/// The bus-event page is not saved here, because it saves itself from its own Dirty
		/// handler. Only the SOE page receives isCommit.
		/// </summary>
		public override void Save(bool isCommit)
		{
			_cpuParametersPage.Save();
			_cpuSNPTPage.Save();
			_cpuSoeConfigurationPage.Save(isCommit);
		}

		#endregion IDeviceEditor Members
	}
}
