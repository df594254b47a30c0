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

		/// <summary>Whether the type node got an instance, so the pointer to it is assigned its address.</summary>
		public bool IsToAssign(ITypeNode tn)
		{
			return tn != null && _typeNode2InstanceMap.ContainsKey(tn);
		}

		/// <summary>The name of the type node's instance, or null where it has none.</summary>
		public string GetInstance(ITypeNode tn)
		{
			MultipleUsageStructure_Base mus;
			return tn != null && _typeNode2InstanceMap.TryGetValue(tn, out mus) ? mus.InstanceName : null;
		}

		/// <summary>The names of the style entries the members of the type node's instance are set to (style colors and fonts), or null for none.</summary>
		public IEnumerable<string> GetStyleEntryNames(ITypeNode tn)
		{
			List<string> names = null;
			for (int i = 0; tn != null && i < tn.ChildCount; i++)
			{
				ITypeNode child = tn.GetChild(i);
				string stName = child == null ? null
					: child.Value is INamedStyleColor ? ((INamedStyleColor)child.Value).CanonicalName
					: child.Value is INamedFontDescription ? ((INamedFontDescription)child.Value).Identifier
					: null;
				if (!string.IsNullOrEmpty(stName))
				{
					if (names == null)
						names = new List<string>();
					names.Add(stName);
				}
			}
			return names;
		}

		protected readonly IUniqueNameProvider _namesProv;
		protected readonly Dictionary<ITypeNode, MultipleUsageStructure_Base> _typeNode2InstanceMap =
			new Dictionary<ITypeNode, MultipleUsageStructure_Base>();
		readonly Dictionary<string, List<MultipleUsageStructure_Base>> _instancesByType =
			new Dictionary<string, List<MultipleUsageStructure_Base>>(System.StringComparer.OrdinalIgnoreCase);
		readonly List<MultipleUsageStructure_Base> _instances = new List<MultipleUsageStructure_Base>();
	}
}
