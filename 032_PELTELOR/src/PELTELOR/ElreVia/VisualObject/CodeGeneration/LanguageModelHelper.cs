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

		private ILanguageModel _languageModel;

		/// <summary>The language model of the visualisation's application the generated POUs go into, made on first use.</summary>
		internal ILanguageModel LanguageModel
		{
			get
			{
				if (_languageModel == null)
					_languageModel = Builder.CreateLanguageModel(_applicationGuid, Guid.Empty, _objectGuid, null);
				return _languageModel;
			}
		}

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

		/// <summary>The literal 0.</summary>
		internal IExpression Value_0_Literal
		{
			get { return Builder.CreateLiteralExpression(null, 0L); }
		}

		/// <summary>A copy of the expression for another place in the model: the builder's nodes are not changed once built, so the node itself serves.</summary>
		internal T Duplicate<T>(T expr) where T : IExprement
		{
			return expr;
		}

		/// <summary>A library object (a global variable, constant or instance) named by its qualified name.</summary>
		internal IExpression CreateObjectExpression(string stQualifiedName)
		{
			return Builder.CreateVariableExpression(null, stQualifiedName);
		}

		/// <summary>The member of the structure a pointer points to: pointer^.member.</summary>
		internal IExpression CreateDerefCompo(IExpression pointer, string stMember)
		{
			return CreateDerefCompo(pointer, CreateVarExpr(stMember));
		}

		/// <summary>An access to the entry of an array variable at the index a variable holds.</summary>
		internal IExpression CreateVariableArrayAccess(string arrayName, string indexVariable)
		{
			return Builder.CreateIndexAccessExpression(null, CreateVarExpr(arrayName), CreateVarExpr(indexVariable));
		}

		/// <summary>A call of a method of an instance.</summary>
		internal IExpression CreateMethodCallExpression(IExpression instance, string stMethod, params IExpression[] arguments)
		{
			return Builder.CreateCallExpression(null, Builder.CreateCompoAccessExpression(null, instance, CreateVarExpr(stMethod)), arguments);
		}

		/// <summary>A method call as a statement, with its arguments in their order.</summary>
		internal IStatement CreateMethodCallStatement(IExpression instance, string stMethod, System.Collections.Generic.IEnumerable<IExpression> arguments)
		{
			return CreateMethodCallStatement(instance, stMethod, System.Linq.Enumerable.ToArray(arguments));
		}

		/// <summary>The member (as an expression) of the structure a pointer points to: pointer^.member.</summary>
		internal IExpression CreateDerefCompo(IExpression pointer, IExpression member)
		{
			return Builder.CreateCompoAccessExpression(null, Builder.CreateDeRefAccessExpression(null, pointer), member);
		}

		/// <summary>A compiler message at the visualisation's source position.</summary>
		internal IStatement CreateMessageStatement(string stMessage, PELTELOR.ElreVia.Core.Messages.Severity severity, VisualSourcePosition sourcePos, bool bShowCompile)
		{
			return CreateMessageStatement(stMessage, severity, sourcePos.Position, bShowCompile);
		}

		/// <summary>A method call as a statement.</summary>
		internal IStatement CreateMethodCallStatement(IExpression instance, string stMethod, params IExpression[] arguments)
		{
			return Builder.CreateExpressionStatement(null, CreateMethodCallExpression(instance, stMethod, arguments));
		}

		/// <summary>A function call as a statement.</summary>
		internal IStatement CreateFunctionCallStatement(string functionName, params IExpression[] arguments)
		{
			return Builder.CreateExpressionStatement(null, CreateFunctionCallExpression(functionName, arguments));
		}

		/// <summary>target := ADR(source), or target := REF(source) when bReference.</summary>
		internal IStatement CreateAddressAssignStatment(IExpression target, IExpression source, bool bReference)
		{
			return Builder.CreateAssignmentStatement(null, target, Builder.CreateOperatorExpression(null, bReference ? Operator.Reference : Operator.AddressOf, source));
		}

		/// <summary>An operator applied to its operands.</summary>
		internal IExpression CreateOperatorExpression(ISourcePosition position, Operator op, IExpression[] operands)
		{
			return Builder.CreateOperatorExpression(position, op, operands);
		}

		/// <summary>The literal TRUE.</summary>
		internal IExpression Value_TRUE_Literal
		{
			get { return Builder.CreateLiteralExpression(null, true); }
		}

		/// <summary>The literal FALSE.</summary>
		internal IExpression Value_FALSE_Literal
		{
			get { return Builder.CreateLiteralExpression(null, false); }
		}

		/// <summary>THIS^, the instance the code runs in.</summary>
		internal IExpression ThisDeref
		{
			get { return Builder.CreateDeRefAccessExpression(null, Builder.CreateThisExpression(null)); }
		}

		/// <summary>SUPER^, the instance as its base block.</summary>
		internal IExpression CreateSuperDeref()
		{
			return Builder.CreateDeRefAccessExpression(null, Builder.CreateVariableExpression(null, "SUPER"));
		}

		/// <summary>instance.member := op(variable), e.g. the member set to the variable's address.</summary>
		internal IStatement CreateAssignStatementVar2Compo(string stInstance, string stMember, string stVariable, Operator op)
		{
			return Builder.CreateAssignmentStatement(null, Builder.CreateCompoAccessExpression(null, CreateVarExpr(stInstance), CreateVarExpr(stMember)),
				Builder.CreateOperatorExpression(null, op, CreateVarExpr(stVariable)));
		}

		/// <summary>instance.member := value.</summary>
		internal IStatement CreateAssignStatementLiteral2Compo(string stInstance, string stMember, IExpression value)
		{
			return Builder.CreateAssignmentStatement(null, Builder.CreateCompoAccessExpression(null, CreateVarExpr(stInstance), CreateVarExpr(stMember)), value);
		}

		/// <summary>The pragma condition that the compiler define is set: defined(name).</summary>
		internal IExpression CreateCompilerDefineDefined(string stDefine)
		{
			return Builder.CreateDefinedExpression(null, CreateVarExpr(stDefine));
		}

		/// <summary>The access along the names given: a.b.c.</summary>
		internal IExpression CreateCompoAccess(params string[] names)
		{
			IExpression access = CreateVarExpr(names[0]);
			for (int i = 1; i < names.Length; i++)
				access = Builder.CreateCompoAccessExpression(null, access, CreateVarExpr(names[i]));
			return access;
		}

		/// <summary>A call, with only input arguments in their order, as a statement.</summary>
		internal IStatement CreateCallInputsOnly(IExpression callee, params IExpression[] arguments)
		{
			return Builder.CreateExpressionStatement(null, Builder.CreateCallExpression(null, callee, arguments));
		}

		/// <summary>The builder as one that parses with an error text and sets positions; null where the builder is no such one.</summary>
		internal ILanguageModelBuilder6 Builder6
		{
			get { return Builder as ILanguageModelBuilder6; }
		}

		/// <summary>The pragma condition that the POU carries the attribute: hasattribute(pou:name, 'attribute').</summary>
		internal IExpression CreatePouHasAttribute(string stPou, string stAttribute)
		{
			return Builder.CreateHasAttributeExpression(null, Builder.CreatePouReference(null, CreateVarExpr(stPou)), stAttribute);
		}

		/// <summary>The pragma condition that the global object (a variable or constant, by its qualified name) is declared: defined(variable:name).</summary>
		internal IExpression CreateObjectDefined(string stQualifiedName)
		{
			return Builder.CreateDefinedExpression(null, Builder.CreateVariableReference(null, CreateObjectExpression(stQualifiedName)));
		}

		/// <summary>The value of any type converted to a string: TO_STRING(value).</summary>
		internal IExpression CreateAnyToStringCast(IExpression value)
		{
			return CreateFunctionCallExpression("TO_STRING", value);
		}

		/// <summary>
		/// The pragma condition that all pool objects (the global text lists and image pools the visualisations use)
		/// are declared in the application; the build says so by its compiler define.
		/// </summary>
		internal IExpression CreateCheckAllPoolObjectsDefined()
		{
			return CreateCompilerDefineDefined("VISU_ALLPOOLOBJECTSDEFINED");
		}
	}
}
