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
	}
}
