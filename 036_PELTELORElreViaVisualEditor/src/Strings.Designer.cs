namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The localized strings of the visualisation editor plug-in.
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
					resourceMan = new System.Resources.ResourceManager("PELTELOR.ElreVia.VisualEditor.Strings", typeof(Strings).Assembly);
				return resourceMan;
			}
		}

		internal static string AddingElementError_Pattern
		{
			get { return ResourceManager.GetString("AddingElementError_Pattern", resourceCulture); }
		}

		internal static string AutomaticUpdateFailedDueToModificationProblem
		{
			get { return ResourceManager.GetString("AutomaticUpdateFailedDueToModificationProblem", resourceCulture); }
		}

		internal static string ElementNotInstalled_Pattern
		{
			get { return ResourceManager.GetString("ElementNotInstalled_Pattern", resourceCulture); }
		}

		internal static string Elementlist_Configuration
		{
			get { return ResourceManager.GetString("Elementlist_Configuration", resourceCulture); }
		}

		internal static string Hotkey_Configuration
		{
			get { return ResourceManager.GetString("Hotkey_Configuration", resourceCulture); }
		}

		internal static string InsertTrendRecordingObjectsInRemoteApplication_Message
		{
			get { return ResourceManager.GetString("InsertTrendRecordingObjectsInRemoteApplication_Message", resourceCulture); }
		}

		internal static string IntegratedVisu_AccessTypeMissing
		{
			get { return ResourceManager.GetString("IntegratedVisu_AccessTypeMissing", resourceCulture); }
		}

		internal static string IntegratedVisu_AccessTypeNoEmptyConstructor
		{
			get { return ResourceManager.GetString("IntegratedVisu_AccessTypeNoEmptyConstructor", resourceCulture); }
		}

		internal static string InvalidVisuElemReposVersion_Pattern
		{
			get { return ResourceManager.GetString("InvalidVisuElemReposVersion_Pattern", resourceCulture); }
		}

		internal static string MultiplyCommandIncompatibleArray_Error
		{
			get { return ResourceManager.GetString("MultiplyCommandIncompatibleArray_Error", resourceCulture); }
		}

		internal static string MultiplyCommandInvalidVisuElement_Error
		{
			get { return ResourceManager.GetString("MultiplyCommandInvalidVisuElement_Error", resourceCulture); }
		}

		internal static string MultiplyCommandNoArray_Error
		{
			get { return ResourceManager.GetString("MultiplyCommandNoArray_Error", resourceCulture); }
		}

		internal static string MultiplyCommand_Description
		{
			get { return ResourceManager.GetString("MultiplyCommand_Description", resourceCulture); }
		}

		internal static string MultiplyCommand_Name
		{
			get { return ResourceManager.GetString("MultiplyCommand_Name", resourceCulture); }
		}

		internal static string NoIInitialValueProvider_Error
		{
			get { return ResourceManager.GetString("NoIInitialValueProvider_Error", resourceCulture); }
		}

		internal static string NotSupportedForTargetVisuLight_Error
		{
			get { return ResourceManager.GetString("NotSupportedForTargetVisuLight_Error", resourceCulture); }
		}

		internal static string SingleSelectedFrameNecessary
		{
			get { return ResourceManager.GetString("SingleSelectedFrameNecessary", resourceCulture); }
		}

		internal static string SingleSelectedImageNecessary
		{
			get { return ResourceManager.GetString("SingleSelectedImageNecessary", resourceCulture); }
		}

		internal static string TrendWizard_Name
		{
			get { return ResourceManager.GetString("TrendWizard_Name", resourceCulture); }
		}

		internal static string UpdateDataArray_Question
		{
			get { return ResourceManager.GetString("UpdateDataArray_Question", resourceCulture); }
		}

		internal static string UpdateDataArray_Question1
		{
			get { return ResourceManager.GetString("UpdateDataArray_Question1", resourceCulture); }
		}

		internal static string UpdatingElementError_Pattern
		{
			get { return ResourceManager.GetString("UpdatingElementError_Pattern", resourceCulture); }
		}

		internal static string VisuInsertionFailedDueToRecursion
		{
			get { return ResourceManager.GetString("VisuInsertionFailedDueToRecursion", resourceCulture); }
		}

		internal static string VisualEditor_InternalErrorWhileCopying
		{
			get { return ResourceManager.GetString("VisualEditor_InternalErrorWhileCopying", resourceCulture); }
		}

		internal static string VisualShowInterface_Description
		{
			get { return ResourceManager.GetString("VisualShowInterface_Description", resourceCulture); }
		}

		internal static string VisualShowInterface_Name
		{
			get { return ResourceManager.GetString("VisualShowInterface_Name", resourceCulture); }
		}

		internal static string Visualization_Name
		{
			get { return ResourceManager.GetString("Visualization_Name", resourceCulture); }
		}

		internal static string VisualEditorCommandCategory_Text
		{
			get { return ResourceManager.GetString("VisualEditorCommandCategory_Text", resourceCulture); }
		}

		internal static string VisualEditorCommandCategory_Description
		{
			get { return ResourceManager.GetString("VisualEditorCommandCategory_Description", resourceCulture); }
		}
	}
}
