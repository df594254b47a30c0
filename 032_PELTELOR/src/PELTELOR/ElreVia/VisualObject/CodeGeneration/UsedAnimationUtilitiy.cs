using System;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Tells whether a basic member of an animation block makes the animation run: written from its
	/// caller, the dynamic-instances visitor, which records an animation instance only when a member
	/// inside the block triggers it.
	/// </summary>
	internal static class UsedAnimationUtilitiy
	{
		/// <summary>
		/// A member triggers the animation when its value is bound to a variable; with
		/// bWithComplexInputs, also when one of the element's complex inputs binds the member of
		/// the same path to a variable (the input drives that member).
		/// </summary>
		internal static bool NodeTriggersAnimation(IBasicTypeNode node, bool bWithComplexInputs, IComplexInput[] complexInputs)
		{
			if (node == null)
			{
				return false;
			}
			if (GetVariable(node) != null)
			{
				return true;
			}
			if (bWithComplexInputs && complexInputs != null)
			{
				foreach (IComplexInput input in complexInputs)
				{
					if (input != null && input.DescriptionTree != null)
					{
						foreach (ITypeNode inputNode in input.DescriptionTree.TypeNodes)
						{
							if (string.Equals(inputNode.CompletePath, node.CompletePath, StringComparison.OrdinalIgnoreCase)
								&& GetVariable(inputNode) != null)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>The variable the node's value is bound to, or null for a constant value.</summary>
		private static string GetVariable(ITypeNode node)
		{
			IVariableWithConversion var = node.Value as IVariableWithConversion;
			if (var == null || string.IsNullOrEmpty(var.Variable) || var.Variable.Trim().Length == 0)
			{
				return null;
			}
			return var.Variable.Trim();
		}
	}
}
