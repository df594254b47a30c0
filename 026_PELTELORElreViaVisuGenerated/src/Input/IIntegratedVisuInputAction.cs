using System;
using PELTELOR.ElreVia.ConvertedIECCode;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// An input action that the integrated visualisation (the one that runs in the programming system) runs itself:
	/// it names the variables it reads, is checked once they are known, and is executed with their online values.
	/// </summary>
	public interface IIntegratedVisuInputAction
	{
	}

	/// <summary>Whether the integrated visualisation can run an input action.</summary>
	public enum IIntegratedVisuInputActionAvailability
	{
		Available
	}

	/// <summary>What an input action runs on: the running visualisation and the client whose input it is.</summary>
	public interface IIntegratedVisuInputActionExecuteArguments
	{
		IGeneratedVisualizationInstance GeneratedVisualizationInstance { get; }

		/// <summary>The client the input came from, as the visualisation's code holds it.</summary>
		object ClientData { get; }
	}

	/// <summary>A visualisation's instance in the code generated for the integrated visualisation.</summary>
	public interface IGeneratedVisualizationInstance
	{
		IVisuManagerBase VisuManager { get; }

		IGlobalContext GlobalContext { get; }
	}

	/// <summary>The visualisation manager of the generated code: which visualisation a client shows.</summary>
	public interface IVisuManagerBase
	{
		void SetMainVisu(object clientData, string stVisu, IGlobalContext globalContext);

		void NextMainVisu(object clientData, IGlobalContext globalContext);

		void LastMainVisu(object clientData, IGlobalContext globalContext);
	}

	/// <summary>The integrated visualisation's access to the device while an input action runs.</summary>
	public interface IIntegratedVisuOnlineManager
	{
	}

	/// <summary>Prepares an input action's variable expressions for the online access.</summary>
	public interface IVariablePreprocessor
	{
	}
}
