namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The localized strings of the visual elements plug-in.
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
					resourceMan = new System.Resources.ResourceManager("PELTELOR.ElreVia.VisualElem.Strings", typeof(Strings).Assembly);
				return resourceMan;
			}
		}

		internal static string CommandColumn_Title
		{
			get { return ResourceManager.GetString("CommandColumn_Title", resourceCulture); }
		}

		internal static string FirstParam_Title
		{
			get { return ResourceManager.GetString("FirstParam_Title", resourceCulture); }
		}

		internal static string SecondParam_Title
		{
			get { return ResourceManager.GetString("SecondParam_Title", resourceCulture); }
		}

		internal static string ChangeVisu_Name
		{
			get { return ResourceManager.GetString("ChangeVisu_Name", resourceCulture); }
		}

		internal static string ChangeVisu_Description
		{
			get { return ResourceManager.GetString("ChangeVisu_Description", resourceCulture); }
		}

		internal static string ChangeVisuAssign
		{
			get { return ResourceManager.GetString("ChangeVisuAssign", resourceCulture); }
		}

		internal static string ChangeVisuAssignExpr
		{
			get { return ResourceManager.GetString("ChangeVisuAssignExpr", resourceCulture); }
		}

		internal static string ChangeVisuNext
		{
			get { return ResourceManager.GetString("ChangeVisuNext", resourceCulture); }
		}

		internal static string ChangeVisuPrevious
		{
			get { return ResourceManager.GetString("ChangeVisuPrevious", resourceCulture); }
		}

		internal static string Type
		{
			get { return ResourceManager.GetString("Type", resourceCulture); }
		}

		internal static string VisuNotExistingPattern
		{
			get { return ResourceManager.GetString("VisuNotExistingPattern", resourceCulture); }
		}

		internal static string VisuNotInstantiatedOnPlcPattern
		{
			get { return ResourceManager.GetString("VisuNotInstantiatedOnPlcPattern", resourceCulture); }
		}

		internal static string CompareYes_Text
		{
			get { return ResourceManager.GetString("CompareYes_Text", resourceCulture); }
		}

		internal static string CompareNo_Text
		{
			get { return ResourceManager.GetString("CompareNo_Text", resourceCulture); }
		}

		internal static string CompareTraceVariables_Text
		{
			get { return ResourceManager.GetString("CompareTraceVariables_Text", resourceCulture); }
		}

		internal static string DefaultImagePool_Category
		{
			get { return ResourceManager.GetString("DefaultImagePool_Category", resourceCulture); }
		}

		internal static string Configure
		{
			get { return ResourceManager.GetString("Configure", resourceCulture); }
		}

		internal static string VisisbleIfInvalidVersionConstraint_Error
		{
			get { return ResourceManager.GetString("VisisbleIfInvalidVersionConstraint_Error", resourceCulture); }
		}

		internal static string NoIDynamicEnumMemberVisibilityChecker_Message
		{
			get { return ResourceManager.GetString("NoIDynamicEnumMemberVisibilityChecker_Message", resourceCulture); }
		}

		internal static string NoGuid_Error
		{
			get { return ResourceManager.GetString("NoGuid_Error", resourceCulture); }
		}

		internal static string InvalidScaleType_Error
		{
			get { return ResourceManager.GetString("InvalidScaleType_Error", resourceCulture); }
		}

		internal static string PropertyNodeInputHotkeys_Name
		{
			get { return ResourceManager.GetString("PropertyNodeInputHotkeys_Name", resourceCulture); }
		}

		internal static string PropertyNodeInputHotkeys_Description
		{
			get { return ResourceManager.GetString("PropertyNodeInputHotkeys_Description", resourceCulture); }
		}

		internal static string PropertyNodeHotkey_Name
		{
			get { return ResourceManager.GetString("PropertyNodeHotkey_Name", resourceCulture); }
		}

		internal static string PropertyNodeHotkey_Description
		{
			get { return ResourceManager.GetString("PropertyNodeHotkey_Description", resourceCulture); }
		}

		internal static string PropertyNodeHotkeyEvents_Name
		{
			get { return ResourceManager.GetString("PropertyNodeHotkeyEvents_Name", resourceCulture); }
		}

		internal static string PropertyNodeHotkeyEvents_Description
		{
			get { return ResourceManager.GetString("PropertyNodeHotkeyEvents_Description", resourceCulture); }
		}

		internal static string HotkeyAmbigous
		{
			get { return ResourceManager.GetString("HotkeyAmbigous", resourceCulture); }
		}

		internal static string HotkeyRaiseMouse_None
		{
			get { return ResourceManager.GetString("HotkeyRaiseMouse_None", resourceCulture); }
		}

		internal static string HotkeyRaiseMouse_Down
		{
			get { return ResourceManager.GetString("HotkeyRaiseMouse_Down", resourceCulture); }
		}

		internal static string HotkeyRaiseMouse_Up
		{
			get { return ResourceManager.GetString("HotkeyRaiseMouse_Up", resourceCulture); }
		}

		internal static string HotkeyRaiseMouse_DownUp
		{
			get { return ResourceManager.GetString("HotkeyRaiseMouse_DownUp", resourceCulture); }
		}

		internal static string InputConfigurationEditor_Caption
		{
			get { return ResourceManager.GetString("InputConfigurationEditor_Caption", resourceCulture); }
		}

		internal static string InputConfigurationEditor_Add
		{
			get { return ResourceManager.GetString("InputConfigurationEditor_Add", resourceCulture); }
		}

		internal static string InputConfigurationEditor_Remove
		{
			get { return ResourceManager.GetString("InputConfigurationEditor_Remove", resourceCulture); }
		}

		internal static string InputConfigurationEditor_Ok
		{
			get { return ResourceManager.GetString("InputConfigurationEditor_Ok", resourceCulture); }
		}

		internal static string InputConfigurationEditor_Cancel
		{
			get { return ResourceManager.GetString("InputConfigurationEditor_Cancel", resourceCulture); }
		}
	}
}
