using System;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Initialises the element members that the element's complex inputs drive: where a complex input
	/// binds the member of the same path to a variable, the member starts with that variable's value.
	/// Written from its caller (the init code generation of the visualisation's elements).
	/// </summary>
	internal class InputTypeNodeInitialisationGenerator : IAdditionalGeneration, ITypeNodeFilter
	{
		public ITypeNodeFilter Filter
		{
			get { return this; }
		}

		public bool AcceptsTypeNode(ICurrentGenerationInfoProvider infoProv, ITypeNode tn)
		{
			return tn is IBasicTypeNode && GetInputVariable(infoProv.CurrentVisualElement, tn) != null;
		}

		/// <summary>instance.member := variable;</summary>
		public string Generate(ICurrentGenerationInfoProvider infoProv, ITypeNode tn)
		{
			return string.Format("{0}.{1} := {2};\r\n", infoProv.CurrentInstanceName, tn.CompletePath, GetInputVariable(infoProv.CurrentVisualElement, tn));
		}

		/// <summary>The variable a complex input of the element binds the node's path to, or null.</summary>
		private static string GetInputVariable(IVisualElem elem, ITypeNode tn)
		{
			IInputConfiguration config = elem != null ? elem.InputConfiguration : null;
			if (config == null || config.ComplexInputs == null)
				return null;
			foreach (IComplexInput input in config.ComplexInputs)
			{
				if (input == null || input.DescriptionTree == null)
					continue;
				foreach (ITypeNode inputNode in input.DescriptionTree.TypeNodes)
				{
					IVariableWithConversion var = inputNode.Value as IVariableWithConversion;
					if (var != null && !string.IsNullOrWhiteSpace(var.Variable)
						&& string.Equals(inputNode.CompletePath, tn.CompletePath, StringComparison.OrdinalIgnoreCase))
						return var.Variable.Trim();
				}
			}
			return null;
		}
	}
}
