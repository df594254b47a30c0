namespace PELTELOR.ElreVia.VisualObject.CodeGeneration {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.LanguageModel;
	using PELTELOR.ElreVia.Core.Messages;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.ImagePool;
	using PELTELOR.ElreVia.LanguageModelUtilities;
	using PELTELOR.ElreVia.POUObject;
	using PELTELOR.ElreVia.VisualElem;
	using PELTELOR.ElreVia.OnlineExpressionInterpreter;
	using PELTELOR.ElreVia.POUObject.CodeGeneration;
	using PELTELOR.ElreVia.LanguageModelUtilities.CodeGeneration;
	using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

	internal partial class CodeGenerationVisu
	{

		private partial class AfterInitializeHelper
		{
			#region SetFramePath

			/// <summary>
			/// Builds one call per frame element that registers its path info, in the order of
			/// AllElementsFlat. Non-frame elements add nothing, so with no frames the returned
			/// sequence is empty.
			/// </summary>
			private PELTELOR.ElreVia.Core.LanguageModel.ISequenceStatement2 SetFramePath
			{
				get
				{
					PELTELOR.ElreVia.Core.LanguageModel.ISequenceStatement2 result = _codeGen.LMHelp.CreateSequenceStatement();
					foreach(FlatVisualElementEntry ri in _codeGen._context.AllElementsFlat)
					{
						// set path elem only for frame elements
						PELTELOR.ElreVia.VisualElem.IVisualElem el = ri.Element;
						if(el.IsFrame)
						{
							// get expression for reference
							PELTELOR.ElreVia.Core.LanguageModel.IExpression expr_var = _codeGen._instanceNameHelp.GetArrayInstanceNameExpr(el.InstanceName);

							// create function call
							PELTELOR.ElreVia.Core.LanguageModel.IExpression thisObject = _codeGen.LMHelp.ThisDeref;
							PELTELOR.ElreVia.Core.LanguageModel.IExpression visuInstanceName = _codeGen.LMBuilder.CreateLiteralExpression(null, el.InstanceName);
							// The WCHAR instance name is passed as an empty literal and the
							// pointer difference as 0.
							PELTELOR.ElreVia.Core.LanguageModel.IExpression visuWCHARInstanceName = _codeGen.LMBuilder.CreateLiteralExpression(null, string.Empty);

							PELTELOR.ElreVia.Core.LanguageModel.IExpression pointerDiff = _codeGen.LMHelp.Value_0_Literal;

							result.AddStatement(_codeGen.LMHelp.CreateFunctionCallStatement(_codeGen._context.Identifiers.Visu_FctCallFrameSetPathElementInfo, expr_var, thisObject, visuInstanceName, visuWCHARInstanceName, pointerDiff));
						}
					}
					return result;
				}
			}
			#endregion

		}



		/// <summary>
		/// Creates a list containing all variable in a given method that are not extern or static.
		/// </summary>
		/// <remarks>The call to this method is lazy, and will only be executed if the
		/// returned enumerable is iterated upon.</remarks>
		internal IEnumerable<IExpression> NonExternNonStaticMethodVariables(Method method)
		{
			Debug.Assert(method != null, "method != null");
			foreach(VarInfo v in method.Variables)
			{
				// Only Decl variables are yielded. This is the filter that leaves out extern and
				// static variables.
				if(v.vartype == Operator.Decl)
				{
					yield return this.LMHelp.CreateVarExpr(v.name);
				}
			}
		}


		/// <summary>
		/// Yields each element that has at least one nested element, paired with its flat element
		/// index. Elements that do not implement IVisualElem5 are skipped.
		/// </summary>
		private IEnumerable<Tuple<PELTELOR.ElreVia.VisualElem.IVisualElem5, int>> GetAllElementsWithNestedElements()
		{
			foreach(FlatVisualElementEntry ri in _context.AllElementsFlat)
			{
				PELTELOR.ElreVia.VisualElem.IVisualElem5 elem = ri.Element as PELTELOR.ElreVia.VisualElem.IVisualElem5;
				if(elem != null)
				{
					if((elem.NestedElements != null) && (elem.NestedElements.Length != 0))
					{
						yield return new Tuple<PELTELOR.ElreVia.VisualElem.IVisualElem5, int>(elem, ri.ElementIndexOrID._iElemIndex);
					}
				}
			}
		}
	}

}
