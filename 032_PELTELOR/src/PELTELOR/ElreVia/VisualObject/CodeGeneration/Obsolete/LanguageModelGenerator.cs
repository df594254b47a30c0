using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	/// <summary>
	/// Writes generated function blocks as language model XML: a "pou" element with the block's id
	/// and name, its interface (pragmas, attributes, header, declarations) and body, and one
	/// "method" element per method, holding the method's interface and statements.
	/// </summary>
	public class LanguageModelGenerator : IStGeneratorVisitor
	{
		private readonly XmlWriter _writer;
		private StringBuilder _text;

		public LanguageModelGenerator(XmlWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			_writer = writer;
		}

		/// <summary>The pragma that tells the compiler whose messages the code's are; written first in each text.</summary>
		public string MessageGuidPragma { get; set; }

		public void visit(FbHelper fb)
		{
			_writer.WriteStartElement("pou");
			_writer.WriteAttributeString("id", fb.Guid.ToString());
			_writer.WriteAttributeString("name", fb.Name);
			_text = Start(fb.Implicit, fb.Attributes);
			_text.Append("FUNCTION_BLOCK ").Append(fb.Name).Append(fb.HeaderSuffix).Append("\r\n");
			fb.Declaration.Generate(this);
			_writer.WriteElementString("interface", _text.ToString());
			_writer.WriteElementString("body", MessageGuidPragma ?? string.Empty);
			foreach (MethodHelper method in fb.Methods)
				method.Generate(this);
			_writer.WriteEndElement();
		}

		public void visit(MethodHelper mh)
		{
			_writer.WriteStartElement("method");
			_writer.WriteAttributeString("id", mh.Guid.ToString());
			_writer.WriteAttributeString("name", mh.Name);
			_text = Start(mh.Implicit, mh.Attributes);
			_text.Append("METHOD ").Append(mh.Name);
			if (!string.IsNullOrEmpty(mh.ReturnType))
				_text.Append(" : ").Append(mh.ReturnType);
			_text.Append("\r\n");
			mh.Declaration.Generate(this);
			// The variables the statements need are the method's own.
			DeclarationHelper locals = new DeclarationHelper(false);
			if (mh.Statements != null)
			{
				foreach (VarInfo vi in mh.Statements.GetLocalVars())
					locals.AddVariable(vi.vartype, vi.type, vi.name, vi.InitValueString, false);
			}
			locals.Generate(this);
			_writer.WriteElementString("interface", _text.ToString());
			_text = new StringBuilder(MessageGuidPragma ?? string.Empty);
			if (_text.Length > 0)
				_text.Append("\r\n");
			if (mh.Statements != null)
				mh.Statements.Generate(this);
			_writer.WriteElementString("body", _text.ToString());
			_writer.WriteEndElement();
		}

		public void visit(DeclarationHelper dh)
		{
			_text.Append(dh.DeclarationText);
		}

		public void visit(IStStatement elem)
		{
			_text.Append(elem.GenerateST());
		}

		/// <summary>The message pragma, the implicit pragma and the attributes that start an interface.</summary>
		private StringBuilder Start(bool bImplicit, AttributeCollection attributes)
		{
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrEmpty(MessageGuidPragma))
				sb.Append(MessageGuidPragma).Append("\r\n");
			if (bImplicit)
				sb.Append("{implicit on}\r\n");
			foreach (KeyValuePair<string, string> a in attributes.Entries)
				sb.Append(TextualLanguageModelUtils.AttributePragma(a.Key, a.Value)).Append("\r\n");
			return sb;
		}
	}
}
