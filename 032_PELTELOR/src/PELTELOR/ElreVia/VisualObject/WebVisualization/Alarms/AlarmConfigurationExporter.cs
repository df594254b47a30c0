using System;
using System.Collections.Generic;
using System.Xml;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextList;

namespace PELTELOR.ElreVia.VisualObject.WebVisualization.Alarms
{
	/// <summary>
	/// The alarm configuration of an application as the web visualisation reads it (written from its caller,
	/// VisuDownload): its alarm groups (with their text lists) and alarm classes, and the text lists the alarms'
	/// texts stand in. The XML generator the caller hands in is not read: Export writes to the writer it is given.
	/// </summary>
	internal class AlarmConfigurationExporter
	{
		private readonly int _nProjectHandle;
		private readonly IMetaObjectStub _mosConfiguration;

		public AlarmConfigurationExporter(Guid gdApplication, int nProjectHandle, XmlGenerator xmlGenerator)
		{
			_nProjectHandle = nProjectHandle;
			IMetaObjectStub[] configurations = Utilities.FindObjectsByType(nProjectHandle, typeof(IAlarmConfigurationObject), gdApplication);
			_mosConfiguration = configurations.Length > 0 ? configurations[0] : null;
		}

		/// <summary>Whether the application has an alarm configuration.</summary>
		public bool ExistsConfiguration
		{
			get { return _mosConfiguration != null; }
		}

		public void Export(XmlTextWriter writer)
		{
			writer.WriteStartElement("alarmconfiguration");
			foreach (IMetaObjectStub mosGroup in Utilities.FindObjectsByType(_nProjectHandle, typeof(IAlarmGroupObject), _mosConfiguration.ObjectGuid))
			{
				IAlarmGroupObject group = (IAlarmGroupObject)APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, mosGroup.ObjectGuid).Object;
				writer.WriteStartElement("alarmgroup");
				writer.WriteAttributeString("name", mosGroup.Name);
				writer.WriteAttributeString("textlist", group.TextList != null && group.TextList.MetaObject != null ? group.TextList.MetaObject.Name : string.Empty);
				writer.WriteEndElement();
			}
			foreach (IMetaObjectStub mosClass in Utilities.FindObjectsByType(_nProjectHandle, typeof(IAlarmClassObject), _mosConfiguration.ObjectGuid))
			{
				writer.WriteStartElement("alarmclass");
				writer.WriteAttributeString("name", mosClass.Name);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>The text lists of the alarm groups (each once).</summary>
		public ICollection<ITextListObject> GetTextLists()
		{
			List<ITextListObject> textLists = new List<ITextListObject>();
			if (_mosConfiguration == null)
				return textLists;
			foreach (IMetaObjectStub mosGroup in Utilities.FindObjectsByType(_nProjectHandle, typeof(IAlarmGroupObject), _mosConfiguration.ObjectGuid))
			{
				IAlarmGroupObject group = (IAlarmGroupObject)APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, mosGroup.ObjectGuid).Object;
				if (group.TextList != null && !textLists.Contains(group.TextList))
					textLists.Add(group.TextList);
			}
			return textLists;
		}
	}
}
