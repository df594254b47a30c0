/*
 * Shared helpers for refactoring. Common finds supporters for external refactoring and line number
 * mapping among the host's registered providers. PositionHelper packs a line id and an in-line
 * offset into one long and back. CrossRefCollection pairs cross-reference nodes with a mapper that
 * gives each node its refactoring operation. A collection can be split into one sub-collection per
 * position id, all sharing the same mapper.
 */
using System;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;

namespace PELTELOR.ElreVia.Refactoring
{
	/// <summary>
	/// Helpers shared by the refactoring classes.
	/// </summary>
	internal static class Common
	{
		/// <summary>
		/// A direct cast: a language model manager that does not implement IPreCompileUtilities7
		/// makes this throw InvalidCastException.
		/// </summary>
		internal static IPreCompileUtilities7 PreCompileUtilities7 => (IPreCompileUtilities7)APEnvironment.LanguageModelMgr;

		internal static bool IsAnyApplicationInPrimaryProjectOnline() => APEnvironment.OnlineMgr.IsAnyApplicationInPrimaryProjectOnline();

		internal static bool IsAnyDeviceInPrimaryProjectOnline() => APEnvironment.OnlineMgr.IsAnyDeviceInPrimaryProjectOnline();

		/// <summary>The first registered supporter of the operation for the object type and all embedded types.</summary>
		internal static bool FindExternalRefactoringSupporterFor(Type operation, Type objectType, Type[] embeddedTypes, out ISupportExternalRefactoring supporter)
		{
			// The first supporter in enumeration order wins; when none matches, supporter is null
			// and the result is false.
			supporter = APEnvironment.SupportExternalRefactorings.FirstOrDefault(s => s.Supports(operation, objectType, embeddedTypes));
			return supporter != null;
		}

		internal static bool FindExternalRefactoringSupporterFor(Type operation, Type embeddedObjectType, out ISupportEmbeddedExternalRefactoring supporter)
		{
			supporter = APEnvironment.SupportEmbeddedExternalRefactorings.FirstOrDefault(s => s.Supports(operation, embeddedObjectType));
			return supporter != null;
		}

		/// <summary>The line number mapper of the first supporter for the object, or null.</summary>
		internal static LineNumberMapper FindLineNumberMapper(IMetaObject mo, out ISupportExternalLineNumberMapping supporter)
		{
			// Only supporters that also implement the mapping interface are asked; when none
			// matches, both the out value and the result are null.
			supporter = APEnvironment.SupportExternalRefactorings.OfType<ISupportExternalLineNumberMapping>().FirstOrDefault(s => s.SupportsLineNumberMapping(mo));
			return supporter?.CreateLineNumberMapper(mo);
		}

		internal static LineNumberMapper FindLineNumberMapper(IMetaObject mo, IEmbeddedObject embeddedObject, out ISupportEmbeddedExternalLineNumberMapping supporter)
		{
			supporter = APEnvironment.SupportEmbeddedExternalRefactorings.OfType<ISupportEmbeddedExternalLineNumberMapping>().FirstOrDefault(s => s.SupportsLineNumberMapping(mo, embeddedObject));
			return supporter?.CreateLineNumberMapper(mo, embeddedObject);
		}
	}

	/// <summary>
	/// A source position packs the line id and the offset within the line: the offset in the low 16 bits.
	/// </summary>
	internal static class PositionHelper
	{
		/// <summary>
		/// The offset is cast to ushort so that a negative offset cannot set the high bits by sign
		/// extension. For example, position 3 with offset 5 gives (3 &lt;&lt; 16) | 5 = 196613, and
		/// offset -1 gives 196608 | 65535 = 262143.
		/// </summary>
		internal static long CombinePosition(long lPosition, short sOffset) => (lPosition << 16) | (ushort)sOffset;

		internal static void SplitPosition(long lCombined, out long lPosition, out short sOffset)
		{
			// The arithmetic shift and the cast back to short undo CombinePosition: 262143 gives
			// position 3 and the low bits 0xFFFF, which are read as -1. Position bits above bit 47
			// are lost by the shift when combining.
			lPosition = lCombined >> 16;
			sOffset = (short)(lCombined & 0xFFFF);
		}
	}

	/// <summary>
	/// Cross-reference nodes, each with the refactoring operation that applies to it.
	/// </summary>
	internal class CrossRefCollection : ICrossRefCollection
	{
		/// <summary>
		/// The mapper of the empty collection returns null for every node.
		/// </summary>
		internal static readonly CrossRefCollection EMTPY = new CrossRefCollection(new ICrossReferenceNode[0], node => null);

		private readonly System.Collections.Generic.IList<ICrossReferenceNode> _nodes;
		private readonly CrossRefNodeMapper _mapper;

		internal CrossRefCollection(System.Collections.Generic.IList<ICrossReferenceNode> nodes, CrossRefNodeMapper mapper)
		{
			_nodes = nodes;
			_mapper = mapper;
		}

		/// <summary>
		/// Both the indexer and GetOperationFor call the mapper each time; nothing is cached.
		/// </summary>
		public IRefactoringOperation this[ICrossReferenceNode node] => _mapper(node);

		public IRefactoringOperation GetOperationFor(ICrossReferenceNode node) => _mapper(node);

		public int Count => _nodes.Count;

		public System.Collections.Generic.IEnumerator<ICrossReferenceNode> GetEnumerator() => _nodes.GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		public System.Collections.Generic.IDictionary<long, ICrossRefCollection> SplitByPositionId()
		{
			var split = new System.Collections.Generic.Dictionary<long, ICrossRefCollection>();
			// Grouping keeps the node order within each group; an empty collection gives an empty
			// dictionary.
			foreach (var group in System.Linq.Enumerable.GroupBy(_nodes, node => node.Position))
				split[group.Key] = new CrossRefCollection(System.Linq.Enumerable.ToList(group), _mapper);
			return split;
		}
	}
}
