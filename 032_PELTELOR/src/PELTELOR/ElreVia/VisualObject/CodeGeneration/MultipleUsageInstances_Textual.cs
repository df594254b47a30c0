/*
 * Builds instances for structure type nodes whose members carry values, kept as text. Each type
 * node gets a TextualStructure holding its member texts by name. Only a structure with at least
 * one text is registered and mapped from its type node. IsEquivalentTo compares another type
 * node's member texts with the stored ones.
 */
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The instances for text list structures: a structure whose members are set to texts gets an
	/// instance of its own for each type node.
	/// </summary>
	internal class MultipleUsageInstances_Textual : MultipleUsageInstances_Base
	{
		public MultipleUsageInstances_Textual(IUniqueNameProvider namesProv, ILocalCodegenTypesMap optTypesMap)
			: base(namesProv)
		{
			_optTypesMap = optTypesMap;
		}

		public override void AddInstanceIfNeeded(ITypeNode tn)
		{
			// The name provider's UniqueName is read before Used is known, so a structure without
			// texts is still built and then dropped.
			MultipleUsageStructure_Base mus = CreateMultipleUsageStructure(tn, _namesProv.UniqueName);
			if (mus.Used)
			{
				DoAddInstance(tn.Type.Name, mus);
				// Only used structures enter the map, so a type node without member texts has no
				// entry.
				_typeNode2InstanceMap[tn] = mus;
			}
		}

		protected override MultipleUsageStructure_Base CreateMultipleUsageStructure(ITypeNode tn, string stInstanceName)
		{
			return new TextualStructure(tn, stInstanceName, Utilities.GetTypeWithOptionalNamespacePrefix(tn, _optTypesMap));
		}

		/// <summary>The texts the members of a structure are set to, by member name.</summary>
		class TextualStructure : MultipleUsageStructure_Base
		{
			public TextualStructure(ITypeNode tn, string stInstanceName, string stType)
				: base(stInstanceName, stType)
			{
				_texts = MemberTexts(tn);
			}

			public override bool Used
			{
				// A structure whose member values are all null is unused and is never registered
				// by AddInstanceIfNeeded.
				get { return _texts.Count > 0; }
			}

			public override bool IsEquivalentTo(ITypeNode tn)
			{
				Dictionary<string, string> other = MemberTexts(tn);
				// Different counts fail at once, and with equal counts, finding every stored name
				// in the other map proves that the key sets are the same.
				if (other.Count != _texts.Count)
					return false;
				foreach (KeyValuePair<string, string> pair in _texts)
				{
					string stText;
					// Names match ignoring case through the dictionary's comparer, but texts
					// compare ordinally: {Color:"Red"} matches {color:"Red"} but not
					// {Color:"red"}.
					if (!other.TryGetValue(pair.Key, out stText) || stText != pair.Value)
						return false;
				}
				return true;
			}

			static Dictionary<string, string> MemberTexts(ITypeNode tn)
			{
				// Keys ignore case, so children "A"="x" and "a"="y" leave one entry, A="y", and
				// Count is 1.
				Dictionary<string, string> texts = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
				for (int i = 0; i < tn.ChildCount; i++)
				{
					ITypeNode child = tn.GetChild(i);
					// Children with a null Value are skipped, and values are kept as their
					// ToString text, so two values with the same text count as equal.
					if (child != null && child.Value != null)
						texts[child.Name] = child.Value.ToString();
				}
				return texts;
			}

			readonly Dictionary<string, string> _texts;
		}

		readonly ILocalCodegenTypesMap _optTypesMap;
	}
}
