using System;
using System.Collections.Generic;
using System.Text;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// A POU code generation writes: its attributes, header, variable declarations (one section
	/// per kind, in the order declared) and its implementation, a sequence of language model
	/// statements; both parts are written as IEC text.
	/// </summary>
	internal abstract class GeneralPOU
	{
		private readonly List<KeyValuePair<string, string>> _attributes = new List<KeyValuePair<string, string>>();
		private readonly List<VarInfo> _variables = new List<VarInfo>();
		private readonly List<int> _disabledWarnings = new List<int>();

		protected GeneralPOU(string stName)
		{
			if (stName == null)
				throw new ArgumentNullException("stName");
			Name = stName;
		}

		public string Name { get; }

		/// <summary>The id of the POU in the language model.</summary>
		public Guid LanguageModelGuid { get; set; }

		/// <summary>The statements of the implementation; null until one is assured.</summary>
		public ISequenceStatement2 Implementation { get; set; }

		public IEnumerable<VarInfo> Variables
		{
			get { return _variables; }
		}

		/// <summary>The attributes, in the order added.</summary>
		protected IEnumerable<KeyValuePair<string, string>> AttributeEntries
		{
			get { return _attributes; }
		}

		public void AddAttribute(string stName)
		{
			AddAttribute(stName, null);
		}

		public void AddAttribute(string stName, string stValue)
		{
			_attributes.Add(new KeyValuePair<string, string>(stName, stValue));
		}

		public void DeclareVariable(VarInfo vi)
		{
			if (vi == null)
				throw new ArgumentNullException("vi");
			_variables.Add(vi);
		}

		public void DeclareVariables(IEnumerable<VarInfo> vars)
		{
			foreach (VarInfo vi in vars)
				DeclareVariable(vi);
		}

		private readonly List<IStatement> _declarationMessages = new List<IStatement>();

		/// <summary>A compiler message (a message pragma) written at the end of the declaration.</summary>
		public void AddDeclarationMessage(IStatement message)
		{
			_declarationMessages.Add(message);
		}

		/// <summary>The compiler's warning of this number is not given for the POU.</summary>
		public void DisableWarning(int nWarning)
		{
			_disabledWarnings.Add(nWarning);
		}

		/// <summary>The POU's body, created empty where it has none yet.</summary>
		public ISequenceStatement2 AssureImplementation(ILanguageModelBuilder builder)
		{
			if (Implementation == null)
				Implementation = builder.CreateSequenceStatement(null);
			return Implementation;
		}

		/// <summary>Adds the POU (its declaration and body) to the language model.</summary>
		public virtual void AddToLanguageModel(ILanguageModelBuilder3 builder, ILanguageModel languageModel, bool bOmitUpToDateCheck)
		{
			AddToLanguageModel(builder, languageModel, Guid.Empty);
		}

		internal void AddToLanguageModel(ILanguageModelBuilder3 builder, ILanguageModel languageModel, Guid parentGuid)
		{
			ILMPOU pou = builder.CreatePou(Name, LanguageModelGuid);
			pou.ParentObjectGuid = parentGuid;
			pou.Interface = builder.ParseInterfaceSnippet(DeclarationText, false);
			pou.Body = AssureImplementation(builder);
			languageModel.AddPou(pou);
		}

		/// <summary>The first line of the declaration, e.g. "METHOD Name : BOOL".</summary>
		protected abstract string Header { get; }

		public virtual string DeclarationText
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> a in _attributes)
					sb.Append(TextualLanguageModelUtils.AttributePragma(a.Key, a.Value)).Append("\r\n");
				foreach (int nWarning in _disabledWarnings)
					sb.AppendFormat("{{warning disable C{0:0000}}}\r\n", nWarning);
				sb.Append(Header).Append("\r\n");
				string stOpen = null;
				foreach (VarInfo vi in _variables)
				{
					string stSection = Section(vi.vartype);
					if (stSection != stOpen)
					{
						if (stOpen != null)
							sb.Append("END_VAR\r\n");
						sb.Append(stSection).Append("\r\n");
						stOpen = stSection;
					}
					TextualLanguageModelUtils.AppendVariableDeclaration(sb, vi);
				}
				if (stOpen != null)
					sb.Append("END_VAR\r\n");
				foreach (IStatement message in _declarationMessages)
					sb.Append(message).Append("\r\n");
				return sb.ToString();
			}
		}

		public string ImplementationText
		{
			get { return Implementation != null ? Implementation.ToString() : string.Empty; }
		}

		private static string Section(Operator vartype)
		{
			switch (vartype)
			{
				case Operator.VarInput:
				case Operator.VAR_INPUT:
					return "VAR_INPUT";
				case Operator.VarInOut:
					return "VAR_IN_OUT";
				case Operator.VarStaticLocal:
					return "VAR_STAT";
				case Operator.varConst:
					return "VAR CONSTANT";
				default:
					return "VAR";
			}
		}
	}
}
