using System;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	/// <summary>
	/// What the device's trace manager is told of a traced variable: its name, the application it
	/// is read from, and the element and visualisation it is shown in.
	/// </summary>
	internal sealed class TraceMgrInfo : Core.Online.ITraceMgrInfo
	{
		internal TraceMgrInfo(string stVariableName, Guid gdApplication, VisuGenerated.IComplexElementCallInitializeParameters initParams, VisualElem.IVisualElem visualElem)
		{
			VariableName = stVariableName;
			ApplicationGuid = gdApplication;
			InitParams = initParams;
			VisualElem = visualElem;
		}

		internal string VariableName { get; }

		internal Guid ApplicationGuid { get; }

		internal VisuGenerated.IComplexElementCallInitializeParameters InitParams { get; }

		internal VisualElem.IVisualElem VisualElem { get; }
	}
}
