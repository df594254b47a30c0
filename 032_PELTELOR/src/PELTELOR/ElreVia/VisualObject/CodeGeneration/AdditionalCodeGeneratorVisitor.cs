using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Walks an element's type description and lets each additional generation whose filter takes a
	/// node write its code for it; the texts are collected in the order of the nodes. Written from its
	/// caller (the init code generation of the visualisation's elements).
	/// </summary>
	internal class AdditionalCodeGeneratorVisitor : ITypeNodeVisitor, ICurrentGenerationInfoProvider
	{
		private readonly CodeGenContext _context;
		private readonly IVisualElem _elem;
		private readonly string _stInstanceName;
		private readonly IEnumerable<IAdditionalGeneration> _generations;
		private readonly DynamicInstancesList_Base _dynamicInstances;
		private readonly List<string> _generatedExpressions = new List<string>();

		internal AdditionalCodeGeneratorVisitor(CodeGenContext context, IVisualElem elem, string stInstanceName,
			IEnumerable<IAdditionalGeneration> generations, DynamicInstancesList_Base dynamicInstances)
		{
			_context = context;
			_elem = elem;
			_stInstanceName = stInstanceName;
			_generations = generations;
			_dynamicInstances = dynamicInstances;
		}

		/// <summary>The code the generations wrote, in the order of the nodes.</summary>
		internal IEnumerable<string> GeneratedExpressions
		{
			get { return _generatedExpressions; }
		}

		public IVisualElem CurrentVisualElement
		{
			get { return _elem; }
		}

		public string CurrentInstanceName
		{
			get { return _stInstanceName; }
		}

		public DynamicInstancesList_Base DynamicInstances
		{
			get { return _dynamicInstances; }
		}

		public CodeGenContext CodeGenContext
		{
			get { return _context; }
		}

		public void visit(IStructuredTypeNode node)
		{
			Generate(node);
			VisitChildren(node);
		}

		public void visit(IArrayTypeNode node)
		{
			Generate(node);
			VisitChildren(node);
		}

		public void visit(IPointerTypeNode node)
		{
			Generate(node);
			VisitChildren(node);
		}

		public void visit(IBasicTypeNode node)
		{
			Generate(node);
		}

		public void visit(IDynamicArrayNode node)
		{
			Generate(node);
			VisitChildren(node);
		}

		public void visit(IVisualizationNode node)
		{
			Generate(node);
			VisitChildren(node);
		}

		private void Generate(ITypeNode node)
		{
			foreach (IAdditionalGeneration generation in _generations)
			{
				if (generation.Filter.AcceptsTypeNode(this, node))
				{
					string stCode = generation.Generate(this, node);
					if (!string.IsNullOrEmpty(stCode))
						_generatedExpressions.Add(stCode);
				}
			}
		}

		private void VisitChildren(ITypeNode node)
		{
			for (int i = 0; i < node.ChildCount; i++)
			{
				ITypeNode child = node.GetChild(i);
				if (child != null)
					child.Accept(this);
			}
		}
	}
}
