using System;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>What an input action's code is generated for: its source position and the element it belongs to (or none, for a hotkey).</summary>
	internal class InputActionCodeGenerationDataBase : IInputCodeGenerationData
	{
		internal InputActionCodeGenerationDataBase(long lBasePosition, IVisualElem optionalElem)
		{
			BasePosition = lBasePosition;
			Element = optionalElem;
		}

		public long BasePosition { get; }

		internal IVisualElem Element { get; }
	}

	/// <summary>
	/// The generation data of an action that declares variables: besides position and element, the visualisation it
	/// stands in, the method's variables and the inputs block's variables the action was given names for, and the
	/// language model version.
	/// </summary>
	internal class InputActionCodeGenerationData : InputActionCodeGenerationDataBase
	{
		internal InputActionCodeGenerationData(int nProjectHandle, Guid gdOwningObject, long lBasePosition, IVisualElem optionalElem,
			IVariableToDeclare[] methodVariables, IVariableToDeclare[] fbVariables, int nLanguageModelVersion)
			: base(lBasePosition, optionalElem)
		{
			ProjectHandle = nProjectHandle;
			OwningObject = gdOwningObject;
			MethodVariables = methodVariables;
			FbVariables = fbVariables;
			LanguageModelVersion = nLanguageModelVersion;
		}

		internal int ProjectHandle { get; }

		internal Guid OwningObject { get; }

		internal IVariableToDeclare[] MethodVariables { get; }

		internal IVariableToDeclare[] FbVariables { get; }

		internal int LanguageModelVersion { get; }
	}
}
