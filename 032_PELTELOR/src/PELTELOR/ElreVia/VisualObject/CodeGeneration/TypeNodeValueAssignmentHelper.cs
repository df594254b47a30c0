/*
 * Turns a basic type node's value into an IEC expression to assign, or returns null when nothing
 * should be written. The two shorter overloads add a decimal IEC converter and a null override
 * value, then call the full version. That version resolves the value in a fixed order: override
 * value, then the ConstantWithOptionalExpression unwrap, then empty handling. It then tries an
 * existing expression, parsed expression text, a numeric literal, and finally converter literal
 * text with enum qualification. Any failure in that last step becomes a string literal that
 * carries the error message.
 */
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration {

	internal static class TypeNodeValueAssignmentHelper {

		internal static IExpression GetBasicNodeAssignmentValue(IBasicTypeNode btn, CodeGenContext context, LazySourcePosition position,
			LanguageModelHelper lmHelp, bool bUpdate)
		{
			return GetBasicNodeAssignmentValue(APEnvironment.LanguageModelMgr.GetConverterToIEC(true, false, DisplayMode.Decimal), btn, context, position, lmHelp, bUpdate);
		}

		internal static IExpression GetBasicNodeAssignmentValue(IConverterToIEC conv, IBasicTypeNode btn, CodeGenContext context,
			LazySourcePosition position, LanguageModelHelper lmHelp, bool bUpdate)
		{
			return GetBasicNodeAssignmentValue(conv, btn, null, context, position, lmHelp, bUpdate);
		}

		internal static IExpression GetBasicNodeAssignmentValue(IConverterToIEC conv, IBasicTypeNode btn, object overrideValue,
			CodeGenContext context, LazySourcePosition position, LanguageModelHelper lmHelp, bool bUpdate)
		{
			if (conv == null) throw new System.ArgumentNullException("conv");
			if (btn == null) throw new System.ArgumentNullException("node");
			if (position == null) throw new System.ArgumentNullException("position");
			if (context == null) throw new System.ArgumentNullException("context");
			if (lmHelp == null) throw new System.ArgumentNullException("lmHelp");

			// An override wins only when it is non-null.
			object value = overrideValue != null ? overrideValue : btn.Value;

			bool bExpressionFromConstant = false;
			bool bAlwaysWriteExpr = false;
			// An image editor with a default value sets bAlwaysWriteExpr, which forces output even
			// when the value is empty.
			if (Utilities.NodeHasAttribute(btn, CommonAttributes.EditorType, context.LanguageModelVersionCombined, "EditorType"))
			{
				if (btn.Attributes.GetAttributeValue("EditorType").Equals(Common.ImageWithDefaultValue))
				{
					bAlwaysWriteExpr = true;
				}
			}
			if (btn.Attributes.HasAttribute("ConstantWithOptionalExpression"))
			{
				IConstantWithOptionalExpression cwoe = value as IConstantWithOptionalExpression;
				if (cwoe != null)
				{
					// Without bUpdate the constant is used. With bUpdate, a non-empty expression
					// is used and parsed even if the node does not accept expressions. Otherwise
					// the value becomes null, which leads to a null return unless bAlwaysWriteExpr
					// is set.
					if (!bUpdate)
					{
						value = cwoe.Constant;
					}
					else if (bUpdate && !string.IsNullOrEmpty(cwoe.Expression))
					{
						value = cwoe.Expression;
						bExpressionFromConstant = true;
					}
					else
					{
						value = null;
					}
				}
			}
			if (value == null || (value is string && ((string)value).Length == 0))
			{
				if (!bAlwaysWriteExpr)
				{
					return null;
				}
				// Null becomes an empty string so that the later value.ToString() calls still
				// work.
				if (value == null)
					value = string.Empty;
			}
			if (value is IExpression)
			{
				return lmHelp.Duplicate((IExpression)value);
			}
			string stParseError = null;
			// This check reads btn.Value, not the resolved value. It applies only when the node
			// accepts expressions; otherwise execution falls through.
			if (btn.Value is IVariableWithConversion)
			{
				IVariableWithConversion wc = (IVariableWithConversion)btn.Value;
				if (btn.AcceptsExpression)
				{
					// From compiler version 3.5.9 the Builder6 parser is used with an error
					// out-parameter, which is not read afterwards.
					if (CompilerVersions.GE_V35_9)
						return lmHelp.Builder6.ParseExpression(null,
							position.PositionPragma + wc.Variable.ToString(), true, true, ref stParseError);
					else return lmHelp.Builder.ParseExpression(position.PositionPragma + wc.Variable.ToString(), true);
				}
			}
			if (btn.AcceptsExpression || bExpressionFromConstant)
			{
				if (CompilerVersions.GE_V35_9)
					return lmHelp.Builder6.ParseExpression(null,
						position.PositionPragma + value.ToString(), true, true, ref stParseError);
				else return lmHelp.Builder.ParseExpression(position.PositionPragma + value.ToString(), true);
			}

			long lvalue;
			// Only short, uint and int count as numeric here. Any other numeric type goes through
			// the converter below.
			if (IsNumericValue(value, out lvalue))
				return lmHelp.Builder.CreateLiteralExpression(null, lvalue);

			try
			{
				// An enum is detected through EnumInfo on IBasicTypeNode3, or through a non-empty
				// EnumValues list on older nodes.
				TypeClass tc = btn.Type.Class;
				IBasicTypeNode3 btn3 = btn as IBasicTypeNode3;
				if (btn3 != null)
				{
					if (btn3.EnumInfo != null)
					{
						tc = TypeClass.Enum;
					}
				}
				else
				{
					System.Diagnostics.Debug.Assert(btn.EnumValues != null);
					if (btn.EnumValues.Length > 0)
					{
						tc = TypeClass.Enum;
					}
				}
				string strValue = conv.GetLiteralText(value, tc);
				if (tc == TypeClass.Enum)
				{
					// The prefix test ignores case. For type COLOR, "RED" becomes "COLOR.RED" with
					// the optional namespace prefix added, while "color.RED" is left unchanged.
					if (!strValue.ToUpperInvariant().StartsWith(btn.Type.Name.ToUpperInvariant()))
						strValue = string.Format("{0}.{1}", Utilities.GetTypeWithOptionalNamespacePrefix(btn, context.OptionalTypesMap), strValue);
					return lmHelp.Builder.ParseExpression(position.PositionPragma + strValue, true);
				}
				else
					return lmHelp.Builder.ParseExpression(position.PositionPragma + strValue, true);
			}
			catch (System.Exception ex)
			{
				// Catching the exception lets code generation continue; the error text appears in
				// the generated literal instead.
				return lmHelp.Builder.CreateLiteralExpression(null, "Internal error (Deriving typenode value): " + ex.Message);
			}
		}

		/// <summary>
		/// Each accepted type widens to long without loss, so a uint of 4000000000 stays positive.
		/// </summary>
		private static bool IsNumericValue(object value, out long result)
		{
			if (value is short)
			{
				result = (short)value;
				return true;
			}
			if (value is uint)
			{
				result = (uint)value;
				return true;
			}
			if (value is int)
			{
				result = (int)value;
				return true;
			}
			result = 0;
			return false;
		}
	}

}
