/*
 * Declares two modeless editor view factories, one for alarm class objects and one for alarm class
 * templates. Each factory pairs a type test in AcceptsObjectType with a Create method that returns
 * the matching view, and supplies a name, a description and icons from shared resources. The two
 * type tests are built so that template types go only to the template factory.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.CSVExportImport;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Plugins;
using PELTELOR.ElreVia.Core.Scripting;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.AlarmConfigurationEditors.Common;
using PELTELOR.ElreVia.AlarmConfigurationObjects;

namespace PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmClass
{
	[TypeGuid("{A6E13154-5D75-4260-B649-C6CA0E67203D}")]
	internal sealed class AlarmClassObjectViewFactory : IModelessEditorViewFactory
	{
		public IEditorView Create()
		{
			return new AlarmClassObjectEditorView();
		}

		/// <summary>
		/// A type that implements both IAlarmClassObject and IAlarmClassTemplateObject is rejected
		/// here, so it goes only to the template factory. The embedded types are ignored.
		/// </summary>
		public bool AcceptsObjectType(System.Type objectType, Type[] embeddedObjectTypes)
		{
			return (typeof(IAlarmClassObject).IsAssignableFrom(objectType) && !typeof(IAlarmClassTemplateObject).IsAssignableFrom(objectType));
		}

		/// <summary>
		/// No separate large icon exists, so this returns whatever SmallIcon returns.
		/// </summary>
		public Icon LargeIcon
		{
			get { return this.SmallIcon; }
		}

		public string Description
		{
			get { return Strings.AlarmClassObjectEditor_Description; }
		}

		public string Name
		{
			get { return Strings.AlarmClassObject_Name; }
		}

		public Icon SmallIcon
		{
			// Utils.GetIcon is called with the short resource name on every read.
			get { return Utils.GetIcon("AlarmClassSmall"); }
		}


	}

	[TypeGuid("{DF8BA1F9-8D8B-4BCB-B433-8A1BA59728EF}")]
	internal sealed class AlarmClassTemplateObjectViewFactory : IModelessEditorViewFactory
	{
		public IEditorView Create()
		{
			return new AlarmClassTemplateObjectEditorView();
		}

		/// <summary>
		/// Any type that implements IAlarmClassTemplateObject is accepted, whatever else it
		/// implements. The embedded types are ignored.
		/// </summary>
		public bool AcceptsObjectType(System.Type objectType, Type[] embeddedObjectTypes)
		{
			return (typeof(IAlarmClassTemplateObject).IsAssignableFrom(objectType));
		}

		public Icon LargeIcon
		{
			get { return this.SmallIcon; }
		}

		public string Description
		{
			get { return Strings.AlarmClassTemplateObjectEditor_Description; }
		}

		public string Name
		{
			get { return Strings.AlarmClassTemplateObject_Name; }
		}

		public Icon SmallIcon
		{
			get { return Utils.GetIcon("AlarmClassTemplateSmall"); }
		}


	}


}
