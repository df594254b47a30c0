using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The variables one method of the inputs block declares: those the input actions of its
	/// event need, and the arrays some of them stand in.
	/// </summary>
	internal class InputHandlingMethodVariables
	{
		private readonly List<IVariableToDeclare> _variables = new List<IVariableToDeclare>();
		private readonly List<InputHandlingArrayDeclaration> _arrayDeclarations = new List<InputHandlingArrayDeclaration>();

		internal IEnumerable<IVariableToDeclare> AllVariablesToDeclare
		{
			get { return _variables; }
		}

		internal IEnumerable<InputHandlingArrayDeclaration> ArrayDeclarations
		{
			get { return _arrayDeclarations; }
		}

		internal void AddArrayDecl(InputHandlingArrayDeclaration arrayDeclaration)
		{
			_arrayDeclarations.Add(arrayDeclaration);
		}
	}
}
