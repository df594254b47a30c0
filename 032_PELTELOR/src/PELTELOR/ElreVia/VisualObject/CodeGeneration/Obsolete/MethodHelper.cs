using System;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	/// <summary>
	/// A method of a generated function block: name, return type, attributes, parameters (the
	/// declaration's variables are inputs unless declared as in-outs) and statements.
	/// </summary>
	public class MethodHelper : IStGeneratorElement
	{
		public MethodHelper(string stName, string stReturnType)
			: this(stName, stReturnType, false)
		{
		}

		public MethodHelper(string stName, string stReturnType, bool bImplicit)
		{
			if (stName == null)
				throw new ArgumentNullException("stName");
			Name = stName;
			ReturnType = stReturnType;
			Implicit = bImplicit;
		}

		public string Name { get; }

		public string ReturnType { get; }

		public bool Implicit { get; }

		/// <summary>The id of the method in the language model; a description sets it.</summary>
		public Guid Guid { get; set; }

		public AttributeCollection Attributes { get; } = new AttributeCollection();

		public DeclarationHelper Declaration { get; } = new DeclarationHelper("VAR_INPUT");

		public IStStatement Statements { get; set; }

		public void Generate(IStGeneratorVisitor visitor)
		{
			visitor.visit(this);
		}
	}
}
