using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The instances of structures that several type nodes of a visualisation use (text list
	/// structures): each instance is declared once in the visualisation's function block.
	/// </summary>
	internal abstract class MultipleUsageInstances_Base
	{
		/// <summary>One declared instance of a structure, made for a type node.</summary>
		internal abstract class MultipleUsageStructure_Base
		{
			protected MultipleUsageStructure_Base(string stInstanceName, string stType)
			{
				InstanceName = stInstanceName;
				Type = stType;
			}

			public string InstanceName { get; private set; }

			/// <summary>The IEC type the instance is declared with.</summary>
			public string Type { get; private set; }

			/// <summary>Whether the instance holds anything, so it has to be declared.</summary>
			public abstract bool Used { get; }

			/// <summary>Whether the type node would give the same instance.</summary>
			public abstract bool IsEquivalentTo(ITypeNode tn);
		}

		protected MultipleUsageInstances_Base(IUniqueNameProvider namesProv)
		{
			_namesProv = namesProv;
		}

		/// <summary>Adds an instance for the type node where it needs one.</summary>
		public abstract void AddInstanceIfNeeded(ITypeNode tn);

		protected abstract MultipleUsageStructure_Base CreateMultipleUsageStructure(ITypeNode tn, string stInstanceName);

		/// <summary>The instances added under the type name, in their order.</summary>
		protected IEnumerable<MultipleUsageStructure_Base> this[string stTypeName]
		{
			get
			{
				List<MultipleUsageStructure_Base> list;
				if (_instancesByType.TryGetValue(stTypeName, out list))
					return list;
				return new MultipleUsageStructure_Base[0];
			}
		}

		protected void DoAddInstance(string stTypeName, MultipleUsageStructure_Base mus)
		{
			List<MultipleUsageStructure_Base> list;
			if (!_instancesByType.TryGetValue(stTypeName, out list))
			{
				list = new List<MultipleUsageStructure_Base>();
				_instancesByType.Add(stTypeName, list);
			}
			list.Add(mus);
			_instances.Add(mus);
		}

		/// <summary>One declaration for each instance added, in their order.</summary>
		public IEnumerable<VarInfo> GetDeclarations()
		{
			foreach (MultipleUsageStructure_Base mus in _instances)
			{
				VarInfo info = VarInfo.Create();
				info.name = mus.InstanceName;
				info.type = mus.Type;
				info.vartype = Operator.ModeIn;
				yield return info;
			}
		}

		protected readonly IUniqueNameProvider _namesProv;
		protected readonly Dictionary<ITypeNode, MultipleUsageStructure_Base> _typeNode2InstanceMap =
			new Dictionary<ITypeNode, MultipleUsageStructure_Base>();
		readonly Dictionary<string, List<MultipleUsageStructure_Base>> _instancesByType =
			new Dictionary<string, List<MultipleUsageStructure_Base>>(System.StringComparer.OrdinalIgnoreCase);
		readonly List<MultipleUsageStructure_Base> _instances = new List<MultipleUsageStructure_Base>();
	}
}
