using System;
using System.Collections.Generic;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Builds the constant structure initializer of one element's structure node that carries the
	/// VisuBlobInit attribute: the structure's members that differ from their defaults, nested
	/// structures as structure initializers of their own. The attribute's value is the structure's
	/// type id.
	/// </summary>
	internal class VisuBlobInitCodeBuilder
	{
		private readonly ITypeNode _node;
		private readonly LanguageModelHelper _lmHelp;
		private readonly Stack<KeyValuePair<string, List<IAssignmentExpression>>> _openStructs =
			new Stack<KeyValuePair<string, List<IAssignmentExpression>>>();

		internal VisuBlobInitCodeBuilder(ITypeNode node, ILocalCodegenTypesMap optTypesMap, LanguageModelHelper lmHelp)
		{
			Debug.Assert(node != null, "node != null");
			Debug.Assert(lmHelp != null, "lmHelp != null");
			_node = node;
			_lmHelp = lmHelp;
			int iTypeId;
			int.TryParse(node.Attributes.GetAttributeValue(Attributes.VisuBlobInit), out iTypeId);
			TypeId = iTypeId;
			StructureType = Utilities.GetTypeWithOptionalNamespacePrefix(node, optTypesMap);
		}

		/// <summary>The structure node the builder was opened for.</summary>
		internal ITypeNode Node
		{
			get { return _node; }
		}

		internal int TypeId { get; }

		/// <summary>The structure's IEC type, with its namespace where the map gives one.</summary>
		internal string StructureType { get; }

		/// <summary>The initializer of the opened structure, once it is closed.</summary>
		internal IExpression ElementInitResult { get; private set; }

		internal void OpenStruct(string stName)
		{
			_openStructs.Push(new KeyValuePair<string, List<IAssignmentExpression>>(stName, new List<IAssignmentExpression>()));
		}

		internal void AppendAssignment(IExpression member, IExpression value)
		{
			_openStructs.Peek().Value.Add(_lmHelp.Builder.CreateAssignmentExpression(null, member, value));
		}

		/// <summary>
		/// Closes the innermost open structure: a nested one becomes a member assignment of the one
		/// around it, the outermost the result.
		/// </summary>
		internal void CloseStruct()
		{
			KeyValuePair<string, List<IAssignmentExpression>> closed = _openStructs.Pop();
			IExpression init = _lmHelp.Builder.CreateStructureInitialisation(null, closed.Value);
			if (_openStructs.Count > 0)
				AppendAssignment(_lmHelp.CreateVarExpr(closed.Key), init);
			else
				ElementInitResult = init;
		}
	}
}
