using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// One variable that code generation declares: its name, IEC type, declaration section,
	/// initial value, source position and attributes.
	/// </summary>
	public partial class VarInfo
	{
		public string name;
		public string type;
		public Operator vartype;
		public VisualSourcePosition sourceposition;

		/// <summary>The initial value as IEC text, or null for none.</summary>
		public string InitValueString { get; set; }

		/// <summary>The initial value as the declaration gave it, or null.</summary>
		public IExpression InitValueExpr { get; set; }

		/// <summary>The direct address (AT ...), or null.</summary>
		public IExpression address;

		/// <summary>The declaration's comment, or null.</summary>
		public string Comment { get; set; }

		/// <summary>The declared variable whose input assignments the variable takes over.</summary>
		public IVariable InputAssignmentsOf { get; private set; }

		/// <summary>
		/// A new declaration in the form the project's compiler takes: before 3.5.1 its attributes
		/// are kept in no order (VarInfoBefore351), from then on in the order they were added.
		/// </summary>
		/// <summary>The variable's name.</summary>
		public string Name
		{
			get { return name; }
		}

		public static VarInfo Create()
		{
			if (CompilerVersions.GE_V35_1)
				return new VarInfo();
			return new Obsolete.VarInfoBefore351();
		}

		/// <summary>A new declaration of the given name and IEC type.</summary>
		public static VarInfo Create(string stName, string stType)
		{
			VarInfo vi = Create();
			vi.name = stName;
			vi.type = stType;
			return vi;
		}

		/// <summary>A new declaration of the given name, IEC type and initial value (IEC text).</summary>
		public static VarInfo Create(string stName, string stType, string stInitValue)
		{
			VarInfo vi = Create(stName, stType);
			vi.InitValueString = stInitValue;
			return vi;
		}

		/// <summary>Adds an attribute that has no value.</summary>
		public void AddAttribute(string attr)
		{
			AddAttribute(attr, (string)null);
		}

		/// <summary>Adding an existing name overwrites its value, in its place.</summary>
		public virtual void AddAttribute(string attr, string attrValue)
		{
			if (attr == null)
				throw new ArgumentNullException("attr");
			int iIndex = _attributes.FindIndex(a => string.Equals(a.Key, attr, StringComparison.OrdinalIgnoreCase));
			if (iIndex >= 0)
				_attributes[iIndex] = new KeyValuePair<string, string>(attr, attrValue);
			else
				_attributes.Add(new KeyValuePair<string, string>(attr, attrValue));
		}

		/// <summary>The attribute's value; null for an unknown attribute or one without value.</summary>
		public virtual string GetAttributeValue(string attr)
		{
			foreach (KeyValuePair<string, string> a in _attributes)
			{
				if (string.Equals(a.Key, attr, StringComparison.OrdinalIgnoreCase))
					return a.Value;
			}
			return null;
		}

		public virtual IEnumerable<KeyValuePair<string, string>> AttributesEnumeration
		{
			get { return _attributes; }
		}

		readonly List<KeyValuePair<string, string>> _attributes = new List<KeyValuePair<string, string>>();

		/// <summary>The variable is declared as a reference to its type.</summary>
		public bool AsReference { get; set; }

		/// <summary>
		/// The declaration as IEC text, after the position pragma of its source position:
		/// name [AT address] : [REFERENCE TO] type [:= initial value];
		/// </summary>
		public string GetDeclaration(bool bAsReference)
		{
			string stInit = InitValueString ?? (InitValueExpr != null ? InitValueExpr.ToString() : null);
			return string.Format("{0}{1}{2} : {3}{4}{5};",
				sourceposition != null ? sourceposition.PositionPragma : string.Empty,
				name,
				address != null ? " AT " + address : string.Empty,
				bAsReference ? "REFERENCE TO " : string.Empty,
				type,
				stInit != null ? " := " + stInit : string.Empty);
		}

		public void SetInputAssignments(IVariable variable)
		{
			InputAssignmentsOf = variable;
		}

		/// <summary>A copy of the same kind, with its own attributes.</summary>
		public VarInfo Duplicate()
		{
			VarInfo copy = (VarInfo)Activator.CreateInstance(GetType());
			copy.name = name;
			copy.type = type;
			copy.vartype = vartype;
			copy.sourceposition = sourceposition;
			copy.InitValueString = InitValueString;
			copy.InitValueExpr = InitValueExpr;
			copy.address = address;
			copy.Comment = Comment;
			copy.InputAssignmentsOf = InputAssignmentsOf;
			foreach (KeyValuePair<string, string> a in AttributesEnumeration)
				copy.AddAttribute(a.Key, a.Value);
			copy.constant = constant;
			return copy;
		}

		/// <summary>The variable is declared in a CONSTANT section.</summary>
		public bool constant;
	}
}
