using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	/// <summary>
	/// A generated function block: its header (name and the text that follows it, such as
	/// " EXTENDS Base"), attributes, declarations and methods. A generator writes it.
	/// </summary>
	public class FbHelper : IStGeneratorElement
	{
		private readonly List<MethodHelper> _methods = new List<MethodHelper>();

		public FbHelper(string stName)
			: this(stName, string.Empty, false)
		{
		}

		public FbHelper(string stName, bool bImplicit)
			: this(stName, string.Empty, bImplicit)
		{
		}

		/// <param name="stHeaderSuffix">Text written after the name in the header, e.g. " EXTENDS Base".</param>
		/// <param name="bImplicit">The block is implicit code, not shown to the user.</param>
		public FbHelper(string stName, string stHeaderSuffix, bool bImplicit)
		{
			if (stName == null)
				throw new ArgumentNullException("stName");
			Name = stName;
			HeaderSuffix = stHeaderSuffix ?? string.Empty;
			Implicit = bImplicit;
		}

		public string Name { get; set; }

		public string HeaderSuffix { get; }

		public bool Implicit { get; }

		/// <summary>The id of the block in the language model; a description sets it.</summary>
		public Guid Guid { get; set; }

		public AttributeCollection Attributes { get; } = new AttributeCollection();

		public DeclarationHelper Declaration { get; } = new DeclarationHelper(false);

		public IList<MethodHelper> Methods
		{
			get { return _methods; }
		}

		public void AddMethod(MethodHelper method)
		{
			if (method == null)
				throw new ArgumentNullException("method");
			_methods.Add(method);
		}

		public void Generate(IStGeneratorVisitor visitor)
		{
			visitor.visit(this);
		}
	}
}
