using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Knows the function blocks that initialize complex elements (tables, trends, charts).
	/// </summary>
	internal abstract class ComplexElementInitialization_Base
	{
		/// <summary>
		/// The function block that initializes the element's member of the given type node, or null
		/// where the member needs none.
		/// </summary>
		public abstract string GetFbName(IVisualElem elem, ITypeNode typeNode);
	}
}
