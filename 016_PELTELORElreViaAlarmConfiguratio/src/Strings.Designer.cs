namespace PELTELOR.ElreVia.AlarmConfigurationEditors
{
	/// <summary>
	/// The localized strings of the alarm configuration editors.
	/// </summary>
	internal class Strings
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("PELTELOR.ElreVia.AlarmConfigurationEditors.Strings", typeof(Strings).Assembly);
				return resourceMan;
			}
		}

		internal static string AlarmClassObjectEditor_Description
		{
			get { return ResourceManager.GetString("AlarmClassObjectEditor_Description", resourceCulture); }
		}

		internal static string AlarmClassObject_Name
		{
			get { return ResourceManager.GetString("AlarmClassObject_Name", resourceCulture); }
		}

		internal static string AlarmClassTemplateObjectEditor_Description
		{
			get { return ResourceManager.GetString("AlarmClassTemplateObjectEditor_Description", resourceCulture); }
		}

		internal static string AlarmClassTemplateObject_Name
		{
			get { return ResourceManager.GetString("AlarmClassTemplateObject_Name", resourceCulture); }
		}

		internal static string AlarmExImportFileFilterCsv_Text
		{
			get { return ResourceManager.GetString("AlarmExImportFileFilterCsv_Text", resourceCulture); }
		}

		internal static string AlarmExportTitle_Text
		{
			get { return ResourceManager.GetString("AlarmExportTitle_Text", resourceCulture); }
		}

		internal static string AlarmImportTitle_Text
		{
			get { return ResourceManager.GetString("AlarmImportTitle_Text", resourceCulture); }
		}

		internal static string ChangeAlarmStorageAction_Description
		{
			get { return ResourceManager.GetString("ChangeAlarmStorageAction_Description", resourceCulture); }
		}

		internal static string ChangeDeactivationAlarmGroupAction_Description
		{
			get { return ResourceManager.GetString("ChangeDeactivationAlarmGroupAction_Description", resourceCulture); }
		}

		internal static string ChangeTextListAction_Description
		{
			get { return ResourceManager.GetString("ChangeTextListAction_Description", resourceCulture); }
		}

		internal static string DeleteAlarmTreeTableNodeAction_Description
		{
			get { return ResourceManager.GetString("DeleteAlarmTreeTableNodeAction_Description", resourceCulture); }
		}

		internal static string ExportAlarmClassNotFound_Error
		{
			get { return ResourceManager.GetString("ExportAlarmClassNotFound_Error", resourceCulture); }
		}

		internal static string ExportAlarmsCommandDescription
		{
			get { return ResourceManager.GetString("ExportAlarmsCommandDescription", resourceCulture); }
		}

		internal static string ExportAlarmsCommandName
		{
			get { return ResourceManager.GetString("ExportAlarmsCommandName", resourceCulture); }
		}

		internal static string ExportCompletedSuccessfully_Text
		{
			get { return ResourceManager.GetString("ExportCompletedSuccessfully_Text", resourceCulture); }
		}

		internal static string ExportCompletedWithErrors_Text
		{
			get { return ResourceManager.GetString("ExportCompletedWithErrors_Text", resourceCulture); }
		}

		internal static string ExportMessageCategory
		{
			get { return ResourceManager.GetString("ExportMessageCategory", resourceCulture); }
		}

		internal static string ExportTextListNotFound_Error
		{
			get { return ResourceManager.GetString("ExportTextListNotFound_Error", resourceCulture); }
		}

		internal static string ImportAlarmsCommandDescription
		{
			get { return ResourceManager.GetString("ImportAlarmsCommandDescription", resourceCulture); }
		}

		internal static string ImportAlarmsCommandName
		{
			get { return ResourceManager.GetString("ImportAlarmsCommandName", resourceCulture); }
		}

		internal static string ImportAlarmsPrompt_Text
		{
			get { return ResourceManager.GetString("ImportAlarmsPrompt_Text", resourceCulture); }
		}

		internal static string ImportColumn_Text
		{
			get { return ResourceManager.GetString("ImportColumn_Text", resourceCulture); }
		}

		internal static string ImportCompletedSuccessfully_Error
		{
			get { return ResourceManager.GetString("ImportCompletedSuccessfully_Error", resourceCulture); }
		}

		internal static string ImportCompletedSuccessfully_Text
		{
			get { return ResourceManager.GetString("ImportCompletedSuccessfully_Text", resourceCulture); }
		}

		internal static string ImportCompletedSuccessfully_Warning
		{
			get { return ResourceManager.GetString("ImportCompletedSuccessfully_Warning", resourceCulture); }
		}

		internal static string ImportDuplicateAlarmID_Error
		{
			get { return ResourceManager.GetString("ImportDuplicateAlarmID_Error", resourceCulture); }
		}

		internal static string ImportDuplicateLanguage_Error
		{
			get { return ResourceManager.GetString("ImportDuplicateLanguage_Error", resourceCulture); }
		}

		internal static string ImportMessageCategory
		{
			get { return ResourceManager.GetString("ImportMessageCategory", resourceCulture); }
		}

		internal static string ImportNoAlarmClassesAvailable_Error
		{
			get { return ResourceManager.GetString("ImportNoAlarmClassesAvailable_Error", resourceCulture); }
		}

		internal static string ImportRequiredColumnMissing_Error
		{
			get { return ResourceManager.GetString("ImportRequiredColumnMissing_Error", resourceCulture); }
		}

		internal static string ImportRow_Text
		{
			get { return ResourceManager.GetString("ImportRow_Text", resourceCulture); }
		}

		internal static string ImportUnknownAlarmClass_Error
		{
			get { return ResourceManager.GetString("ImportUnknownAlarmClass_Error", resourceCulture); }
		}

		internal static string ImportUnknownColumn_Error
		{
			get { return ResourceManager.GetString("ImportUnknownColumn_Error", resourceCulture); }
		}

		internal static string ImportUnknownObservationType_Error
		{
			get { return ResourceManager.GetString("ImportUnknownObservationType_Error", resourceCulture); }
		}

		internal static string ImportUnusedToken_Error
		{
			get { return ResourceManager.GetString("ImportUnusedToken_Error", resourceCulture); }
		}

		internal static string ImportWrongColumnOrderAdditionalMessage_Error
		{
			get { return ResourceManager.GetString("ImportWrongColumnOrderAdditionalMessage_Error", resourceCulture); }
		}

		internal static string ImportWrongColumnOrder_Error
		{
			get { return ResourceManager.GetString("ImportWrongColumnOrder_Error", resourceCulture); }
		}

		internal static string InsertAlarmTreeTableNodeAction_Description
		{
			get { return ResourceManager.GetString("InsertAlarmTreeTableNodeAction_Description", resourceCulture); }
		}

		internal static string InvalidID_Error
		{
			get { return ResourceManager.GetString("InvalidID_Error", resourceCulture); }
		}
	}
}
