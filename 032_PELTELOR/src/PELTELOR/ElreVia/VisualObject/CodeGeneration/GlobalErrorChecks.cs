using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Written from its callers (the visualisation's language model, CodeGenerationVisu.Generate and
	/// its error code, the manager's before-compile model): the checks that hold for the whole
	/// visualisation and run before any of its code is generated. While one fails, no element code is
	/// generated and the errors go into the generated block as compile messages.
	/// </summary>
	internal class GlobalErrorChecks
	{
		private readonly List<string> _errors = new List<string>();

		internal GlobalErrorChecks(CodeGenContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(nameof(context));
			}

			string stProfileError = CheckProfileAvailable();
			if (stProfileError != null)
			{
				_errors.Add(stProfileError);
			}
		}

		/// <summary>Whether every check passed.</summary>
		internal bool NoErrors
		{
			get { return _errors.Count == 0; }
		}

		/// <summary>The texts of the checks that failed.</summary>
		internal IEnumerable<string> Errors
		{
			get { return _errors; }
		}

		/// <summary>One compile error message per failed check.</summary>
		internal IStatement ErrorStatements(LanguageModelHelper lmHelp)
		{
			ISequenceStatement2 seq = lmHelp.CreateSequenceStatement();
			foreach (string stError in _errors)
			{
				seq.AddStatement(lmHelp.CreateMessageStatement(stError, Severity.Error, true));
			}
			return seq;
		}

		/// <summary>Adds the text of a failed check that a generator makes before any code (as the light target's element check).</summary>
		internal void AddError(string stError)
		{
			if (stError == null)
			{
				throw new ArgumentNullException(nameof(stError));
			}
			_errors.Add(stError);
		}

		/// <summary>The error where no visualisation profile is active, else null.</summary>
		internal static string CheckProfileAvailable()
		{
			if (APEnvironment.VisualizationProfileMgr.ActiveProfile == null)
			{
				return Strings.NoActiveVisuProfile_Error;
			}
			return null;
		}
	}
}
