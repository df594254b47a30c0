using System;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Builds the language model statements and expressions of a visualisation's generated code.
	/// </summary>
	public class LanguageModelHelper
	{
		private readonly Guid _applicationGuid;
		private readonly Guid _objectGuid;
		private readonly int _projectHandle;

		internal LanguageModelHelper(ILanguageModelBuilder3 builder, Guid applicationGuid, Guid objectGuid, int projectHandle)
		{
			if (builder == null)
				throw new ArgumentNullException("builder");
			Builder = builder;
			_applicationGuid = applicationGuid;
			_objectGuid = objectGuid;
			_projectHandle = projectHandle;
		}

		internal ILanguageModelBuilder3 Builder { get; }

		/// <summary>The literal 1.</summary>
		internal IExpression Value_1_Literal
		{
			get { return Builder.CreateLiteralExpression(null, 1L); }
		}

		/// <summary>A sequence holding the given statements in their order.</summary>
		internal ISequenceStatement2 CreateSequenceStatement(params IStatement[] statements)
		{
			ISequenceStatement2 seq = Builder.CreateSequenceStatement(null);
			foreach (IStatement s in statements)
				seq.AddStatement(s);
			return seq;
		}

		/// <summary>A call of the function of the given name with the given arguments.</summary>
		internal IExpression CreateFunctionCallExpression(string functionName, params IExpression[] arguments)
		{
			return Builder.CreateCallExpression(null, Builder.CreateVariableExpression(null, functionName), arguments);
		}

		/// <summary>The variable of the given name, as an expression.</summary>
		internal IVariableExpression2 CreateVarExpr(string name)
		{
			return (IVariableExpression2)Builder.CreateVariableExpression(null, name);
		}

		/// <summary>The access to the entry of an array variable at a literal index.</summary>
		internal IExpression CreateLiteralArrayAccess(string arrayName, int index)
		{
			return Builder.CreateIndexAccessExpression(null, Builder.CreateVariableExpression(null, arrayName), Builder.CreateLiteralExpression(null, (long)index));
		}

		/// <summary>A compiler message, at no particular place.</summary>
		internal IStatement CreateMessageStatement(string stMessage, PELTELOR.ElreVia.Core.Messages.Severity severity, bool bShowCompile)
		{
			return CreateMessageStatement(stMessage, severity, -1L, bShowCompile);
		}

		/// <summary>
		/// A compiler message at a compile position ({p position} first, when given): {error '...'},
		/// {warning '...'}, {info '...'} or {text '...'}, shown in the compile messages when bShowCompile.
		/// </summary>
		internal IStatement CreateMessageStatement(string stMessage, PELTELOR.ElreVia.Core.Messages.Severity severity, long lPosition, bool bShowCompile)
		{
			string stKind;
			switch (severity)
			{
				case PELTELOR.ElreVia.Core.Messages.Severity.Warning:
					stKind = "warning";
					break;
				case PELTELOR.ElreVia.Core.Messages.Severity.Error:
				case PELTELOR.ElreVia.Core.Messages.Severity.Critical:
					stKind = "error";
					break;
				case PELTELOR.ElreVia.Core.Messages.Severity.Verbose:
					stKind = "text";
					break;
				default:
					stKind = "info";
					break;
			}
			string stPragma = string.Format("{0}{{{1} '{2}'{3}}}", lPosition >= 0 ? "{p " + lPosition + "}" : string.Empty, stKind, stMessage, bShowCompile ? " show_compile" : string.Empty);
			return Builder.CreatePragmaStatement(null, stPragma);
		}

		/// <summary>A compiler message with the number the compiler shows with its prefix.</summary>
		internal IStatement CreateMessageStatement(string stMessage, PELTELOR.ElreVia.Core.Messages.Severity severity, long lPosition, bool bShowCompile, uint uiMessageId, string stMessagePrefix)
		{
			return CreateMessageStatement(stMessagePrefix + uiMessageId + ": " + stMessage, severity, lPosition, bShowCompile);
		}

		/// <summary>A case of a CASE statement for the one integer given.</summary>
		internal ICase CreateSingleIntegralCase(int nValue, ISequenceStatement2 body)
		{
			var labels = new System.Collections.Generic.List<IExpression> { Builder.CreateLiteralExpression(null, (long)nValue) };
			return Builder.CreateCase(Builder.CreateCaseLabelStatement(null, labels), body);
		}
	}
}
