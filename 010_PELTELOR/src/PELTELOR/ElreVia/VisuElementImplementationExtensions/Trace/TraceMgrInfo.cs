using System;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	/// <summary>
	/// What the device's trace manager is told of a traced variable: its name, the application it
	/// is read from, and the element and visualisation it is shown in.
	/// </summary>
	internal sealed class TraceMgrInfo : Core.Online.ITraceMgrInfo
	{
		private readonly string _stVariableName;
		private readonly Guid _gdApplication;
		private readonly VisuGenerated.IComplexElementCallInitializeParameters _initParams;
		private readonly VisualElem.IVisualElem _visualElem;

		internal TraceMgrInfo(string stVariableName, Guid gdApplication, VisuGenerated.IComplexElementCallInitializeParameters initParams, VisualElem.IVisualElem visualElem)
		{
			_stVariableName = stVariableName;
			_gdApplication = gdApplication;
			_initParams = initParams;
			_visualElem = visualElem;
		}
	}
}
