using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys.Obsolete
{
	/// <summary>
	/// Written from its callers (the visualisation manager's default hotkeys block and
	/// STHotkeysCodeGeneration): an input handling function block written as text. Its methods
	/// are made when code is first given to them; each holds its code lines in their order and
	/// its own declarations.
	/// </summary>
	internal class InputsFbUtil
	{
		/// <summary>The parameter of the block's Initialize: the visualisation the block handles the input of.</summary>
		internal const string ParentVisuParameterVariable = "pParentVisu";

		private readonly List<InputsFbMethodCode> _methods = new List<InputsFbMethodCode>();

		internal InputsFbUtil(bool bHasAccessRights)
		{
			HasAccessRights = bHasAccessRights;
		}

		/// <summary>Whether a hotkey of the block is allowed only for some user groups.</summary>
		internal bool HasAccessRights { get; }

		/// <summary>Declarations written after the block's header as they are (whole VAR ... END_VAR sections).</summary>
		internal string AdditionalDeclarations { get; set; }

		/// <summary>The method of that name (IEC names: regardless of case), made where it is not there yet.</summary>
		internal InputsFbMethodCode this[string stMethod]
		{
			get
			{
				InputsFbMethodCode method = _methods.Find(m => string.Equals(m.Name, stMethod, StringComparison.OrdinalIgnoreCase));
				if (method == null)
				{
					method = new InputsFbMethodCode(stMethod);
					if (string.Equals(stMethod, "Initialize", StringComparison.OrdinalIgnoreCase))
						method.Declaration.AddVariable(Operator.VarInput, "POINTER TO BYTE", ParentVisuParameterVariable);
					_methods.Add(method);
				}
				return method;
			}
		}

		/// <summary>
		/// Writes the block as language model XML: FUNCTION_BLOCK stTypeName [EXTENDS optBaseType]
		/// IMPLEMENTS stInterface, the additional declarations, and its methods with their code;
		/// the ids are those of the description.
		/// </summary>
		internal void CreateLanguageModel(XmlWriter writer, int nProjectHandle, string stTypeName, string stInterface,
			GenericFbDescription fbDesc, string stMessageGuidPragma, string optBaseType)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			string stHeaderSuffix = string.Empty;
			if (!string.IsNullOrEmpty(optBaseType))
				stHeaderSuffix += " EXTENDS " + optBaseType;
			if (!string.IsNullOrEmpty(stInterface))
				stHeaderSuffix += " IMPLEMENTS " + stInterface;
			if (!string.IsNullOrEmpty(AdditionalDeclarations))
				stHeaderSuffix += "\r\n" + AdditionalDeclarations;
			FbHelper fb = new FbHelper(stTypeName, stHeaderSuffix, true);
			foreach (InputsFbMethodCode method in _methods)
			{
				MethodHelper mh = new MethodHelper(method.Name, "BOOL", true);
				List<VarInfo> locals = new List<VarInfo>();
				foreach (VarInfo vi in method.Declaration.GetLocalVars())
				{
					if (vi.vartype == Operator.VarInput)
						mh.Declaration.AddVariable(vi.vartype, vi.type, vi.name, vi.InitValueString, false);
					else
						locals.Add(vi);
				}
				mh.Statements = new MethodStatements(string.Join("\r\n", method.Code), locals);
				fb.AddMethod(mh);
			}
			if (fbDesc != null)
				GenericFbGenerator.AdaptFbToDescription(fb, fbDesc);
			LanguageModelGenerator generator = new LanguageModelGenerator(writer);
			generator.MessageGuidPragma = stMessageGuidPragma;
			fb.Generate(generator);
		}

		/// <summary>A method's code lines with the variables they declare (written in the method's VAR section).</summary>
		private class MethodStatements : IStStatement
		{
			private readonly string _stCode;
			private readonly List<VarInfo> _locals;

			internal MethodStatements(string stCode, List<VarInfo> locals)
			{
				_stCode = stCode;
				_locals = locals;
			}

			public IEnumerable<VarInfo> GetLocalVars()
			{
				return _locals;
			}

			public string GenerateST()
			{
				return _stCode;
			}

			public void Generate(IStGeneratorVisitor visitor)
			{
				visitor.visit(this);
			}
		}
	}
}
