using System;
using System.Text;
using System.Xml;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>Writes parts of the textual language model (language model XML) of visualisation code.</summary>
	internal static class TextualLanguageModelUtils
	{
		/// <summary>
		/// Writes a global variable list: a "global-interface" element with its id, name and, when
		/// given, its online change slot; its interface holds the message pragma, the visu
		/// signature flags as an attribute and the declarations.
		/// </summary>
		internal static void WriteGlobalVarList(XmlWriter writer, Guid guidGvl, string stName, DeclarationHelper declarations,
			string stMessageGuidPragma, string stOnlineChangeSlot, VisuSignatureFlag flags)
		{
			if (declarations == null)
				throw new ArgumentNullException("declarations");
			WriteGlobalVarList(writer, guidGvl, stName, declarations.DeclarationText, stMessageGuidPragma, stOnlineChangeSlot, flags);
		}

		/// <summary>A global variable list as above, its declarations given as IEC text.</summary>
		internal static void WriteGlobalVarList(XmlWriter writer, Guid guidGvl, string stName, string stDeclarations,
			string stMessageGuidPragma, string stOnlineChangeSlot, VisuSignatureFlag flags)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			if (stDeclarations == null)
				throw new ArgumentNullException("stDeclarations");
			writer.WriteStartElement("global-interface");
			writer.WriteAttributeString("id", guidGvl.ToString());
			writer.WriteAttributeString("name", stName);
			if (!string.IsNullOrEmpty(stOnlineChangeSlot))
				writer.WriteAttributeString("online_change_slot", stOnlineChangeSlot);
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrEmpty(stMessageGuidPragma))
				sb.Append(stMessageGuidPragma).Append("\r\n");
			if (flags != VisuSignatureFlag.None)
				sb.Append(AttributePragma("visu_signature_flags", ((int)flags).ToString())).Append("\r\n");
			sb.Append(stDeclarations);
			writer.WriteElementString("interface", sb.ToString());
			writer.WriteEndElement();
		}

		/// <summary>
		/// The compile error a registration gives when the visualisation was made with another
		/// visualisation profile than the active one (their compatibility ids differ, as the project
		/// event watcher compares them); empty when its profile is not known (negative id), no profile
		/// is active, or it is the active one.
		/// </summary>
		internal static string GetProfileCompatibilityError(string stPouName, long lProfileCompatibilityId)
		{
			PELTELOR.ElreVia.VisualElemRepository.Profiles.IVisualizationProfile active = APEnvironment.VisualizationProfileMgr.ActiveProfile;
			if (lProfileCompatibilityId < 0 || active == null || lProfileCompatibilityId == active.CalculateCompatibilityId())
				return string.Empty;
			return string.Format("{{error '{0}: {1}' show_compile}}", Common.GetVisuName(stPouName),
				((PELTELOR.ElreVia.Core.IEngine)APEnvironment.Engine).ResourceManager.GetString(typeof(Strings), "CannotInsertVisualizationDueToIncompatibleProfile"));
		}

		/// <summary>An attribute pragma: {attribute 'name'} or {attribute 'name' := 'value'}.</summary>
		internal static string AttributePragma(string stName, string stValue)
		{
			if (stValue == null)
				return string.Format("{{attribute '{0}'}}", stName);
			return string.Format("{{attribute '{0}' := '{1}'}}", stName, stValue);
		}

		/// <summary>A variable's declaration line, indented, after one line for each of its attributes.</summary>
		internal static void AppendVariableDeclaration(StringBuilder sb, VarInfo vi)
		{
			foreach (System.Collections.Generic.KeyValuePair<string, string> a in vi.AttributesEnumeration)
				sb.Append('\t').Append(AttributePragma(a.Key, a.Value)).Append("\r\n");
			sb.Append('\t').Append(vi.name).Append(" : ").Append(vi.type);
			if (!string.IsNullOrEmpty(vi.InitValueString))
				sb.Append(" := ").Append(vi.InitValueString);
			else if (vi.InitValueExpr != null)
				sb.Append(" := ").Append(vi.InitValueExpr);
			// a shape's initial value comes with its closing semicolon (039), others without
			if (sb[sb.Length - 1] != ';')
				sb.Append(';');
			sb.Append("\r\n");
		}

		/// <summary>
		/// Writes a dialog's parameter type as a "dut" element with its id and name (the dialog's name
		/// with the dialog type's extension) and, as its interface, the structure of the dialog's
		/// interface variables, those declared at an address left out (as the structured model does).
		/// </summary>
		internal static void CreateDutForDialog(XmlWriter writer, string stVisuName, Guid guidDut, VisualizationInterfaceInfo interfaceInfo)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			if (interfaceInfo == null)
				throw new ArgumentNullException("interfaceInfo");
			DUT dut = new DUT(stVisuName + Common.DIALOG_DUT_EXTENSION);
			foreach (VarInfo info in interfaceInfo.Variables)
			{
				if (info.vartype != VarInfo.VarType.VARIABLE_AT)
					dut.DeclareVariable(info.Duplicate());
			}
			writer.WriteStartElement("dut");
			writer.WriteAttributeString("id", guidDut.ToString());
			writer.WriteAttributeString("name", dut.Name);
			writer.WriteElementString("interface", dut.DeclarationText);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes a generated block as a "pou" element with its id and name, its declaration as
		/// interface and its statements as body, and one "method" element per method, alike.
		/// </summary>
		internal static void WritePou(XmlWriter writer, FunctionBlock fb)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			if (fb == null)
				throw new ArgumentNullException("fb");
			writer.WriteStartElement("pou");
			writer.WriteAttributeString("id", fb.LanguageModelGuid.ToString());
			writer.WriteAttributeString("name", fb.Name);
			writer.WriteElementString("interface", fb.DeclarationText);
			writer.WriteElementString("body", fb.ImplementationText);
			foreach (Method method in fb.Methods)
			{
				writer.WriteStartElement("method");
				writer.WriteAttributeString("id", method.LanguageModelGuid.ToString());
				writer.WriteAttributeString("name", method.Name);
				writer.WriteElementString("interface", method.DeclarationText);
				writer.WriteElementString("body", method.ImplementationText);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>The block written as language model XML (see WritePou).</summary>
		internal static string GetPouText(FunctionBlock fb)
		{
			System.IO.StringWriter sw = new System.IO.StringWriter();
			XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
			using (XmlWriter writer = XmlWriter.Create(sw, settings))
			{
				WritePou(writer, fb);
			}
			return sw.ToString();
		}

		/// <summary>
		/// Gives a context made for the textual model (which is asked for without a builder) the
		/// helper of a structured model, built with a builder of the language model manager; the
		/// textual model is then written from the blocks generated with it.
		/// </summary>
		internal static void AssureLanguageModelHelper(CodeGenContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			if (context.LMHelp == null)
			{
				VisualObject visu = context.VisualObject;
				ILanguageModelBuilder3 builder = (ILanguageModelBuilder3)APEnvironment.LanguageModelMgr.CreateLanguageModelBuilder();
				context.LMHelp = new LanguageModelHelper(builder, visu.ApplicationGuid, visu.MetaObject.ObjectGuid, visu.MetaObject.ProjectHandle);
			}
		}
	

		/// <summary>
		/// Whether the font structure of an element is set from a font of the visualisation's style (edited with the
		/// font editor, its value a named font of the style); then its initialisation chooses between the style's font
		/// and the structure's own values (GenerateFontDescriptionInitializationIf).
		/// </summary>
		internal static bool HaveToGenerateFontDescription(PELTELOR.ElreVia.VisualElem.IStructuredTypeNode stn, CodeGenContext context)
		{
			return stn != null && stn.Value is PELTELOR.ElreVia.VisualElem.INamedFontDescription &&
				Utilities.NodeHasOldAttribute(stn, CommonAttributes.EditorType, Attributes.EditorType) &&
				string.Equals(stn.Attributes.GetAttributeValue(Attributes.EditorType), AttributeValues.EditorType.Font, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The initialisation of a font structure set from a style font: where the style declares the font's constant,
		/// the structure takes it; else its members take the structure's own values. Null where there is no style font.
		/// </summary>
		internal static string GenerateFontDescriptionInitializationIf(PELTELOR.ElreVia.VisualElem.IStructuredTypeNode stn, CodeGenContext context, string stAccess)
		{
			PELTELOR.ElreVia.VisualElem.INamedFontDescription namedFont = stn != null ? stn.Value as PELTELOR.ElreVia.VisualElem.INamedFontDescription : null;
			if (namedFont == null || string.IsNullOrEmpty(namedFont.Identifier))
				return null;
			string stConstant = StylesNamedObjectsHelper.GetNamedObjectIdentifier(namedFont.Identifier, true);
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{{IF defined (variable: {0})}}\n", stConstant);
			sb.AppendFormat("{0} := {1};\n", stAccess, stConstant);
			sb.Append("{ELSE}\n");
			foreach (PELTELOR.ElreVia.VisualElem.ITypeNode child in stn)
			{
				PELTELOR.ElreVia.VisualElem.IBasicTypeNode btn = child as PELTELOR.ElreVia.VisualElem.IBasicTypeNode;
				if (btn != null && btn.Value != null && btn.Value.ToString().Length > 0)
					sb.AppendFormat("{0}.{1} := {2};\n", stAccess, btn.Name, btn.Value);
			}
			sb.Append("{END_IF}\n");
			return sb.ToString();
		}
	}
}
