using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The multiple-usage instances of the code generation from 3.2 on (the object factory creates
	/// them): a structure whose members are set gets an instance, whose members the init method sets
	/// once. Written from its callers (the object factory, the init method's generation).
	/// </summary>
	internal class MultipleUsageInstances : MultipleUsageInstances_Textual
	{
		private readonly CodeGenContext _context;

		public MultipleUsageInstances(IUniqueNameProvider namesProv, CodeGenContext context)
			: base(namesProv, context.OptionalTypesMap)
		{
			_context = context;
		}

		/// <summary>The assignments of each instance's members (instance.member := value), once per instance.</summary>
		public IStatement GetAssignments()
		{
			LanguageModelHelper lmHelp = _context.LMHelp;
			ISequenceStatement2 seq = lmHelp.CreateSequenceStatement();
			HashSet<MultipleUsageStructure_Base> done = new HashSet<MultipleUsageStructure_Base>();
			foreach (KeyValuePair<ITypeNode, MultipleUsageStructure_Base> pair in _typeNode2InstanceMap)
			{
				if (!done.Add(pair.Value))
					continue;
				for (int i = 0; i < pair.Key.ChildCount; i++)
				{
					ITypeNode child = pair.Key.GetChild(i);
					IExpression value = child != null ? ValueExpression(lmHelp, child.Value) : null;
					if (value != null)
					{
						IExpression member = lmHelp.Builder.CreateCompoAccessExpression(null, lmHelp.CreateVarExpr(pair.Value.InstanceName), lmHelp.CreateVarExpr(child.Name));
						seq.AddStatement(lmHelp.Builder.CreateAssignmentStatement(null, member, value));
					}
				}
			}
			return seq;
		}

		/// <summary>The member's value as a literal: a text, a truth value, a number; a style color its fallback; else null.</summary>
		private static IExpression ValueExpression(LanguageModelHelper lmHelp, object value)
		{
			if (value is string)
				return lmHelp.Builder.CreateLiteralExpression(null, (string)value);
			if (value is bool)
				return lmHelp.Builder.CreateLiteralExpression(null, (bool)value);
			if (value is int || value is long || value is short || value is byte || value is uint || value is ushort || value is sbyte)
				return lmHelp.Builder.CreateLiteralExpression(null, System.Convert.ToInt64(value));
			INamedStyleColor color = value as INamedStyleColor;
			if (color != null)
				return lmHelp.Builder.CreateLiteralExpression(null, (long)(uint)color.FallbackValue);
			return null;
		}
	}
}
