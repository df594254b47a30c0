namespace PELTELOR.ElreVia.VisualObject.CodeGeneration {
	#region using directives
	using System.Diagnostics;
	using PELTELOR.ElreVia.Core.LanguageModel;
	using PELTELOR.ElreVia.POUObject;
	using PELTELOR.ElreVia.POUObject.CodeGeneration;
	using PELTELOR.ElreVia.LanguageModelUtilities;
	#endregion

	/// <summary>
	/// Holds the function block and method where generated code runs. Temporary variables are
	/// declared lazily in that method, at most once per CallerLocation.
	/// </summary>
	internal class CallerLocation
	{
		private readonly FunctionBlock _fb;
		private readonly Method _method;
		private readonly UniqueVarNameHelper _namesGen;

		private IExpression _pointerOffsetVar;
		private IExpression _boolDummyVar;

		internal CallerLocation(FunctionBlock fb, Method method, UniqueVarNameHelper namesGen)
		{
			Debug.Assert(fb != null, "fb != null");
			Debug.Assert(method != null, "method != null");
			Debug.Assert(namesGen != null, "namesGen != null");

			_fb = fb;
			_method = method;
			_namesGen = namesGen;
		}

		internal FunctionBlock FB
		{
			get { return _fb; }
		}

		internal Method Method
		{
			get { return _method; }
		}

		internal UniqueVarNameHelper NamesGen
		{
			get { return _namesGen; }
		}

		internal IExpression GetPointerOffsetVar(LanguageModelHelper lmHelp)
		{
			return GetVar(lmHelp, "_visu_temporary_pointeroffset", "INT", ref _pointerOffsetVar);
		}

		internal IExpression GetBoolDummyVar(LanguageModelHelper lmHelp)
		{
			return GetVar(lmHelp, "_visu_temporary_booldummy", "BOOL", ref _boolDummyVar);
		}

		/// <summary>
		/// The first call declares the variable under a unique name and caches its expression.
		/// Later calls return a duplicate of that expression, so the cached one is never handed out
		/// twice. The type argument only applies on the first call.
		/// </summary>
		private IExpression GetVar(LanguageModelHelper lmHelp, string varName, string type, ref IExpression storedVar)
		{
			Debug.Assert(lmHelp != null, "lmHelp != null");

			// create var once
			if(storedVar != null)
			{
				return lmHelp.Duplicate(storedVar);
			}

			string tempName = _namesGen.GetUniqueVarName(varName);
			_method.DeclareVariable(VarInfo.Create(tempName, type));
			storedVar = lmHelp.CreateVarExpr(tempName);

			return storedVar;
		}
	}
}
