using System;
using System.Collections.Generic;
using System.Globalization;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The valid flags of an element's update code, after the flag handling keywords of its type nodes
	/// (Attributes.FlagHandling): a node carrying FlagVariable and FlagOffset sets its bit of that flag variable where it
	/// is configured (has a value or a complex input); a node carrying FlagBase gives the variable's starting value; the
	/// node carrying FlagValue is assigned the variable's value. Written from its caller (VarAssignGeneratorVisitor),
	/// which assigns the flags after the other values of an element.
	/// </summary>
	internal class ValidFlagHelper
	{
		private readonly Dictionary<string, long> _flagValues = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Takes the node's part of its flag variable: its base value, or its bit where it is configured.</summary>
		internal void OptionalCalculateFlagValue(IBasicTypeNode node, IComplexInput[] complexInputs)
		{
			if (node == null || !node.Attributes.HasAttribute(Attributes.FlagHandling.Variable))
				return;
			string stVariable = node.Attributes.GetAttributeValue(Attributes.FlagHandling.Variable);
			long lValue;
			_flagValues.TryGetValue(stVariable, out lValue);

			long lBase;
			if (node.Attributes.HasAttribute(Attributes.FlagHandling.Base) &&
				long.TryParse(node.Attributes.GetAttributeValue(Attributes.FlagHandling.Base), NumberStyles.Integer, CultureInfo.InvariantCulture, out lBase))
				lValue |= lBase;

			int nOffset;
			bool bConfigured = (node.Value != null && node.Value.ToString().Length > 0) || (complexInputs != null && complexInputs.Length > 0);
			if (bConfigured && node.Attributes.HasAttribute(Attributes.FlagHandling.Offset) &&
				int.TryParse(node.Attributes.GetAttributeValue(Attributes.FlagHandling.Offset), NumberStyles.Integer, CultureInfo.InvariantCulture, out nOffset))
				lValue |= 1L << nOffset;

			_flagValues[stVariable] = lValue;
		}

		/// <summary>The assignment of the flag variable's value to the node carrying FlagValue; null for other nodes.</summary>
		internal IStatement OptionalGenerateFlagAssignment(IBasicTypeNode node, LazyDuplicateExpression curAccess, LanguageModelHelper lmHelp)
		{
			if (node == null || !node.Attributes.HasAttribute(Attributes.FlagHandling.Value))
				return null;
			long lValue;
			_flagValues.TryGetValue(node.Attributes.GetAttributeValue(Attributes.FlagHandling.Value), out lValue);
			return lmHelp.Builder.CreateAssignmentStatement(null, curAccess.DuplicatedExpression, lmHelp.Builder.CreateLiteralExpression(null, lValue));
		}
	}
}
