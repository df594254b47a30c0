using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextList;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.WebVisualization
{
	/// <summary>
	/// Writes what the web visualisation's client reads (written from its caller, VisuDownload): each
	/// visualisation with its elements, the variable list of its interface, and the main file naming the
	/// application's visualisations, the libraries' namespaces and the alarms' text lists. The plainest XML of
	/// those contents: one element per item, its attributes its names.
	/// </summary>
	internal class XmlGenerator
	{
		/// <summary>The visualisation's variable list under the header and id it was listed with before.</summary>
		public string GetXmlDump(int nProjectHandle, Guid gdVisualization, Guid gdApplication, string stVarListHeader, string stVarListId)
		{
			IVisualObject vo = (IVisualObject)APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdVisualization).Object;
			return Write(writer => WriteVariableList(writer, vo, stVarListHeader, stVarListId));
		}

		/// <summary>The visualisation with its elements, and its variable list (headed by the list's file name, with a new id).</summary>
		public void GetXmlDump(int nProjectHandle, Guid gdVisualization, Guid gdApplication, string stVarsFileName, out string stVisuXml, out string stVarsXml, out string stVarListHeader, out string stVarListId)
		{
			IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdVisualization);
			IVisualObject vo = (IVisualObject)mo.Object;
			stVisuXml = Write(writer =>
			{
				writer.WriteStartElement("visualization");
				writer.WriteAttributeString("name", mo.Name);
				writer.WriteAttributeString("variables", stVarsFileName);
				foreach (FlatVisualElementEntry entry in new FlatVisualElementList(vo.VisualElemList))
				{
					writer.WriteStartElement("element");
					writer.WriteAttributeString("type", entry.Element.TypeName);
					writer.WriteAttributeString("name", entry.Element.InstanceName);
					writer.WriteAttributeString("id", entry.Element.Identification.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			});
			string stHeader = stVarsFileName;
			string stId = Guid.NewGuid().ToString();
			stVarsXml = Write(writer => WriteVariableList(writer, vo, stHeader, stId));
			stVarListHeader = stHeader;
			stVarListId = stId;
		}

		/// <summary>The main file: the visualisations (by their files), the start visualisation and style, the libraries' namespaces, the alarms' text lists.</summary>
		public string GetXmlDump(ICollection<VisuRegistrationObject> registrations, IVisualManagerViewSettings viewSettings, int nProjectHandle, Guid gdApplication, Dictionary<string, string> libraryNamespaces, ICollection<ITextListObject> alarmTextLists, string stStyle)
		{
			return Write(writer =>
			{
				writer.WriteStartElement("webvisualization");
				writer.WriteAttributeString("application", APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication).Name);
				writer.WriteAttributeString("startvisu", viewSettings.StartVisu ?? string.Empty);
				writer.WriteAttributeString("style", stStyle ?? string.Empty);
				foreach (VisuRegistrationObject registration in registrations)
				{
					writer.WriteStartElement("visualization");
					writer.WriteAttributeString("name", registration.VisualizationName);
					writer.WriteAttributeString("file", registration.XmlFileName ?? string.Empty);
					writer.WriteAttributeString("usage", registration.Usage.ToString());
					writer.WriteEndElement();
				}
				foreach (KeyValuePair<string, string> library in libraryNamespaces)
				{
					writer.WriteStartElement("library");
					writer.WriteAttributeString("project", library.Key);
					writer.WriteAttributeString("namespace", library.Value);
					writer.WriteEndElement();
				}
				foreach (ITextListObject textList in alarmTextLists)
				{
					writer.WriteStartElement("textlist");
					writer.WriteAttributeString("name", textList.MetaObject != null ? textList.MetaObject.Name : string.Empty);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			});
		}

		private static void WriteVariableList(XmlTextWriter writer, IVisualObject vo, string stHeader, string stId)
		{
			writer.WriteStartElement("variablelist");
			writer.WriteAttributeString("header", stHeader ?? string.Empty);
			writer.WriteAttributeString("id", stId ?? string.Empty);
			VisualInterfaceService service = new VisualInterfaceService();
			service.Initialize(vo);
			foreach (IVisualInterfaceVariable variable in service.GetVariables(GetVariablesRequest.All))
			{
				writer.WriteStartElement("variable");
				writer.WriteAttributeString("name", variable.Name);
				writer.WriteAttributeString("type", variable.Type);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		private static string Write(Action<XmlTextWriter> write)
		{
			StringWriter text = new StringWriter();
			using (XmlTextWriter writer = new XmlTextWriter(text))
			{
				write(writer);
			}
			return text.ToString();
		}
	}
}
