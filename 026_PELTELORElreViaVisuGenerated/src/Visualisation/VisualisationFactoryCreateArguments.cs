// Written from its callers (032's VisualizationChecker creates it by its type GUID through the dependency bag, hands it
// to the factory and the collectors; no file held it): the arguments a screen is built from outside a running
// visualisation, as the checks before compile build it: the visual object read from the project, the application its
// references are searched in and its expressions stand in, an instance that holds the visualisation's data and runs in
// no global context. No online manager watches the expressions and no message manager takes runtime messages then.
using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisuGenerated.PluginAccess;

namespace PELTELOR.ElreVia.VisuGenerated.Visualisation
{
	[TypeGuid("{CDCCF494-F482-4413-AE9F-9A3C842A0E8C}")]
	public sealed class VisualisationFactoryCreateArgumentsBuilder : IVisualisationFactoryCreateArgumentsBuilder2
	{
		public IVisualisationFactoryCreateArguments CreateInstance(int nProjectHandle, Guid gdVisualObject, Guid gdSearchApplication, Guid gdInterfaceApplication)
		{
			return new VisualisationFactoryCreateArguments
			{
				VisuContainingProjectHandle = nProjectHandle,
				VisualObject = (IVisualObject)ObjectManagerAccess.GetObjectToRead(nProjectHandle, gdVisualObject).Object,
				VisuSearchApplication = gdSearchApplication,
			};
		}
	}

	internal sealed class VisualisationFactoryCreateArguments : IVisualisationFactoryCreateArguments
	{
		public int VisuContainingProjectHandle { get; internal set; }

		public IVisualObject VisualObject { get; internal set; }

		public Guid VisuSearchApplication { get; internal set; }

		public IVisualizationInstance VisualizationInstance { get; } = new Instance();

		public IVisuMessageManager VisuMessageManager => null;

		public Guid OnlineApplication => VisuSearchApplication;

		public IVisuOnlineManager VisuOnlineManager => null;

		private sealed class Instance : IVisualizationInstance
		{
			public IVisualizationData VisualizationData { get; } = new VisualizationData();

			public ConvertedIECCode.IGlobalContext GlobalContext => null;
		}
	}
}
