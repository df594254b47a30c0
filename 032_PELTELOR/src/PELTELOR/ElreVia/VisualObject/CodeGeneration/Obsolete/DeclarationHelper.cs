using System;
using System.Collections.Generic;
using System.Text;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	/// <summary>
	/// The variable declarations of a generated function block, method or global variable list,
	/// written as IEC text: inputs and in-outs in their own sections, every other variable in the
	/// owner's section (VAR, the method's VAR_INPUT, VAR_GLOBAL), constants in a CONSTANT section.
	/// Variables keep the order they were added; neighbours of one section share it.
	/// </summary>
	public class DeclarationHelper : IStGeneratorElement
	{
		private readonly string _stDefaultSection;
		private readonly List<Entry> _entries = new List<Entry>();

		/// <summary>The declarations of a global variable list (bGlobal), or of a function block.</summary>
		public DeclarationHelper(bool bGlobal)
			: this(bGlobal ? "VAR_GLOBAL" : "VAR")
		{
		}

		internal DeclarationHelper(string stDefaultSection)
		{
			_stDefaultSection = stDefaultSection;
		}

		public void AddVariable(string stType, string stName)
		{
			AddVariable(Operator.None, stType, stName, null, false);
		}

		public void AddVariable(Operator varKind, string stType, string stName)
		{
			AddVariable(varKind, stType, stName, null, false);
		}

		public void AddVariable(Operator varKind, string stType, string stName, string stInitValue, bool bConstant)
		{
			if (stType == null)
				throw new ArgumentNullException("stType");
			if (stName == null)
				throw new ArgumentNullException("stName");
			string stSection = varKind == Operator.VarInput ? "VAR_INPUT"
				: varKind == Operator.VarInOut ? "VAR_IN_OUT"
				: varKind == Operator.VarInConst ? "VAR_INPUT CONSTANT"
				: _stDefaultSection;
			if (bConstant)
				stSection += " CONSTANT";
			VarInfo vi = new VarInfo();
			vi.name = stName;
			vi.type = stType;
			vi.vartype = varKind;
			vi.InitValueString = stInitValue;
			_entries.Add(new Entry { Section = stSection, Variable = vi });
		}

		/// <summary>The declared variables; attributes added to them are written with their declarations.</summary>
		public IEnumerable<VarInfo> GetLocalVars()
		{
			foreach (Entry e in _entries)
				yield return e.Variable;
		}

		/// <summary>The declarations as IEC text, one section block per run of variables of one section.</summary>
		public string DeclarationText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				if (QualifiedOnly)
					sb.Append("{attribute 'qualified_only'}\r\n");
				string stOpen = null;
				foreach (Entry e in _entries)
				{
					if (e.Section != stOpen)
					{
						if (stOpen != null)
							sb.Append("END_VAR\r\n");
						sb.Append(e.Section).Append("\r\n");
						stOpen = e.Section;
					}
					TextualLanguageModelUtils.AppendVariableDeclaration(sb, e.Variable);
				}
				if (stOpen != null)
					sb.Append("END_VAR\r\n");
				if (!string.IsNullOrEmpty(AdditionalDeclarations))
					sb.Append(AdditionalDeclarations).Append("\r\n");
				return sb.ToString();
			}
		}

		public void Generate(IStGeneratorVisitor visitor)
		{
			visitor.visit(this);
		}

		/// <summary>Declarations written as they are after the variables (IEC text with its own sections), or null.</summary>
		public string AdditionalDeclarations { get; set; }

		/// <summary>Whether the list's variables are accessed only with the list's name before them.</summary>
		public bool QualifiedOnly { get; set; }

		/// <summary>Adds the variables, each in the section of its kind (CONSTANT where it is constant).</summary>
		public void AddVariables(IEnumerable<VarInfo> variables)
		{
			foreach (VarInfo vi in variables)
				AddVariable(vi.vartype, vi.type, vi.name, vi.InitValueString, vi.constant);
		}

		/// <summary>Marks the name as taken by generated declarations.</summary>
		public void InvalidateVarName(string stName)
		{
			_reservedNames.Add(stName);
		}

		/// <summary>Marks every name that starts with the prefix as taken by generated declarations.</summary>
		public void InvalidatePrefix(string stPrefix)
		{
			_reservedPrefixes.Add(stPrefix);
		}

		private readonly HashSet<string> _reservedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> _reservedPrefixes = new List<string>();

		private class Entry
		{
			internal string Section;
			internal VarInfo Variable;
		}
	}
}
