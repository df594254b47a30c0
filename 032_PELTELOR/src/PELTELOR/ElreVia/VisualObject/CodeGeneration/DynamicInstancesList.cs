namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The instances a visualisation's elements need beside their own (pointer targets, dynamic arrays,
	/// frame visualisations, texts, multiple-usage structures, complex-element initializers, nested
	/// elements), as the code generation's object factory creates them. Written from its callers (the
	/// object factory, the variable assignment generator).
	/// </summary>
	internal class DynamicInstancesList : DynamicInstancesList_Base
	{
		internal DynamicInstancesList(CodeGenContext cgContext, ComplexElementInitialization_Base complexElementInit)
			: base(cgContext, complexElementInit)
		{
		}

		/// <summary>
		/// The instance a pointer node points to: the variable of its type, or, where several pointers share that type,
		/// the pointer's entry of the type's array; null for a pointer that was not registered.
		/// </summary>
		internal PELTELOR.ElreVia.Core.LanguageModel.IExpression GetInstance(PELTELOR.ElreVia.VisualElem.IPointerTypeNode node)
		{
			PointerNodeEntry entry = node != null ? _pointerNodes[node] : null;
			TypeEntry typeEntry = entry != null ? _typeEntries[entry.type] : null;
			if (typeEntry == null)
				return null;
			if (typeEntry.count > 1)
				return _context.LMHelp.CreateLiteralArrayAccess(typeEntry.name, entry.index);
			return _context.LMHelp.CreateVarExpr(typeEntry.name);
		}
	}
}
