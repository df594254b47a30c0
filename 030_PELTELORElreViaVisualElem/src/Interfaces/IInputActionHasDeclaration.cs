using System;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>An input action of the older kind, which declares its variables as a snippet of declaration text.</summary>
	public interface IInputActionHasDeclaration : IInputAction
	{
		string GenerateDeclarationSnippet(IVisualElem elem);
	}

	/// <summary>An input action whose code needs variables of the method that runs it.</summary>
	public interface IInputActionHasDeclaration2 : IInputAction
	{
		IVariableToDeclare[] GetVariablesToDeclare(IVisualElem elem);
	}

	/// <summary>An input action whose method variables depend on the project and the visualisation it stands in.</summary>
	public interface IInputActionHasDeclaration3 : IInputAction
	{
		IVariableToDeclare[] GetVariablesToDeclare(int nProjectHandle, Guid gdOwningObject, IVisualElem optionalElem);
	}

	/// <summary>An input action whose code needs variables of the inputs block itself (function block instances).</summary>
	public interface IInputActionHasDeclaration4 : IInputAction
	{
		IVariableToDeclare[] GetFbVariablesToDeclare(int nProjectHandle, Guid gdOwningObject, IVisualElem optionalElem);
	}
}
