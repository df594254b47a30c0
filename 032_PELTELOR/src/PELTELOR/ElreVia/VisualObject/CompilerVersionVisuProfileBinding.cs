using System;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The compile-time check that the visualisation profile (its VisuElems library) fits the compiler
	/// version in use: the library must define the version variable of the newest library version
	/// the compiler needs, else compiling stops with an error at the object. Written from its callers
	/// (the visualisation's global error checks and the visualisation manager's client check code).
	/// </summary>
	internal static class CompilerVersionVisuProfileBinding
	{
		/// <summary>{IF NOT defined(variable:...)} {messageguid ...}{error '...' show_compile} {END_IF}</summary>
		public static IStatement GetCompilerVersionBinding(ILibraryIdentifiers idents, LanguageModelHelper lmHelp, Guid objectGuid)
		{
			ILanguageModelBuilder3 builder = lmHelp.Builder;
			string stVersionVariable = RequiredVersionVariable(idents.VersionIdentifiers);
			if (stVersionVariable == null)
				return builder.CreateSequenceStatement(null);
			IExpression notDefined = builder.CreatePragmaOperatorExpression(null, Operator.Not,
				builder.CreateDefinedExpression(null, builder.CreateVariableReference(null, lmHelp.CreateVarExpr(stVersionVariable))), null);
			ISequenceStatement2 error = lmHelp.CreateSequenceStatement(
				builder.CreatePragmaStatement(null, Utilities.GetMessageGuidPragma(objectGuid)),
				lmHelp.CreateMessageStatement(Strings.VisuProfileTooOldOrCompilerTooNew, Severity.Error, true));
			return builder.CreatePragmaIfStatement(null, notDefined, error, null);
		}

		/// <summary>The check as text, for check code written as IEC text.</summary>
		public static string GetCompilerVersionBindingString(ILibraryIdentifiers idents, LanguageModelHelper lmHelp, Guid objectGuid)
		{
			return GetCompilerVersionBinding(idents, lmHelp, objectGuid).ToString();
		}

		/// <summary>The version variable of the newest library version the compiler in use needs, or null below 3.4.2.</summary>
		private static string RequiredVersionVariable(ILibraryVersionVariables versions)
		{
			if (CompilerVersions.GE_V35_8)
				return versions.VisuElemBase_3_5_8_0;
			if (CompilerVersions.GE_V35_6)
				return versions.VisuElemBase_3_5_6_0;
			if (CompilerVersions.GE_V35_5)
				return versions.VisuElemBase_3_5_5_0;
			if (CompilerVersions.GE_V35_4)
				return versions.VisuElemBase_3_5_4_0;
			if (CompilerVersions.GE_V34_4)
				return versions.VisuElemBase_3_4_4_0;
			if (CompilerVersions.GE_V34_2)
				return versions.VisuElemBase_3_4_2_0;
			return null;
		}
	}
}
