/*
 * Device editor with a single CurrentInformationPage, plus its factory. Reload forwards to that
 * page; the factory scores devices in category 48000 and always creates a new NX800Configuration.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Plugin.Configurations.Editors;
using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.DiagramEditor.Plugin.ModulePages
{
	[TypeGuid("{C27D1D44-1CA8-474f-84F9-F61655D80603}")]
	public class NX800Configuration : BaseConfigurationEditor
	{
		public NX800Configuration()
		{
			Pages = new IEditorPage[] { new CurrentInformationPage(this) };
		}

		private CurrentInformationPage InfoPage
		{ get { return Pages[0] as CurrentInformationPage; } }

		public override void Reload()
		{
			InfoPage.Reload();
		}
	}

	[TypeGuid("{3c8b7f69-d6e4-44d0-8f8b-6fde3480e178}")]
	public class NX800ConfigurationFactory : IDeviceEditorFactory
	{
		public IDeviceEditor Create(IDeviceObject deviceObject, HideParameterDelegate paramFilter)
		{
			return new NX800Configuration();
		}

		public int GetMatch(IDeviceObject deviceObject)
		{
			if (DeviceCategories.HasCategory(deviceObject.DeviceInfo.Categories, 48000))
			{
                // A throwaway NX8000 instance supplies the device id, compared ordinally. Example:
                // that exact id scores 1000, any other category 48000 device 100, and anything
                // else -1.
                if (deviceObject.DeviceIdentification.Id.Equals((new NX8000() as DeviceBase).DeviceId, StringComparison.Ordinal))
                    return 1000;

                return 100;
			}

			return -1;
		}
	}
}
