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

		private readonly Dictionary<IInputAction, IVariableToDeclare[]> _action2Variables = new Dictionary<IInputAction, IVariableToDeclare[]>();

		/// <summary>
		/// Takes the variables the action needs in this method: by project and visualisation where the action
		/// offers that, else by element.
		/// </summary>
		internal void AddInputActionDeclarations(IInputActionHasDeclaration2 action, int nProjectHandle, System.Guid gdOwningObject, IVisualElem optionalElem)
		{
			IInputActionHasDeclaration3 action3 = action as IInputActionHasDeclaration3;
			IVariableToDeclare[] vars = action3 != null
				? action3.GetVariablesToDeclare(nProjectHandle, gdOwningObject, optionalElem)
				: action.GetVariablesToDeclare(optionalElem);
			if (vars == null)
				return;
			_action2Variables[action] = vars;
			_variables.AddRange(vars);
		}

		/// <summary>The variables this method declares for the action; none where it declares none.</summary>
		internal IVariableToDeclare[] GetVariablesToDeclare(IInputAction action)
		{
			IVariableToDeclare[] vars;
			return action != null && _action2Variables.TryGetValue(action, out vars) ? vars : new IVariableToDeclare[0];
		}

		/// <summary>The variables of this method that stand for the same as the given one (it included), by their Equals.</summary>
		internal IEnumerable<IVariableToDeclare> GetAllEquivalentVariables(IVariableToDeclare varToDeclare)
		{
			return _variables.FindAll(v => v.Equals(varToDeclare));
		}
	}
}
