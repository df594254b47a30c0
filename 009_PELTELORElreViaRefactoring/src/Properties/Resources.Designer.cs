namespace PELTELOR.ElreVia.Refactoring.Properties
{
	/// <summary>
	/// The localized strings of the refactoring plug-in.
	/// </summary>
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;

		private static System.Globalization.CultureInfo resourceCulture;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("PELTELOR.ElreVia.Refactoring.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static string CommandRefactoringCategoryName
		{
			get { return ResourceManager.GetString("CommandRefactoringCategoryName", resourceCulture); }
		}

		internal static string CommandRefactoringCategoryDescription
		{
			get { return ResourceManager.GetString("CommandRefactoringCategoryDescription", resourceCulture); }
		}

		internal static string ErrorConcurrentModificationDuringRefactoring
		{
			get { return ResourceManager.GetString("ErrorConcurrentModificationDuringRefactoring", resourceCulture); }
		}

		internal static string CommandRenameVariableName
		{
			get { return ResourceManager.GetString("CommandRenameVariableName", resourceCulture); }
		}

		internal static string CommandRenameVariableDescription
		{
			get { return ResourceManager.GetString("CommandRenameVariableDescription", resourceCulture); }
		}

		internal static string CommandRemoveVariableName
		{
			get { return ResourceManager.GetString("CommandRemoveVariableName", resourceCulture); }
		}

		internal static string CommandRemoveVariableDescription
		{
			get { return ResourceManager.GetString("CommandRemoveVariableDescription", resourceCulture); }
		}

		internal static string CommandAddVariableName
		{
			get { return ResourceManager.GetString("CommandAddVariableName", resourceCulture); }
		}

		internal static string CommandAddVariableDescription
		{
			get { return ResourceManager.GetString("CommandAddVariableDescription", resourceCulture); }
		}

		internal static string CommandReorderVariablesName
		{
			get { return ResourceManager.GetString("CommandReorderVariablesName", resourceCulture); }
		}

		internal static string CommandReorderVariablesDescription
		{
			get { return ResourceManager.GetString("CommandReorderVariablesDescription", resourceCulture); }
		}

		internal static string PromptNewName
		{
			get { return ResourceManager.GetString("PromptNewName", resourceCulture); }
		}

		internal static string PromptParameterAssignment
		{
			get { return ResourceManager.GetString("PromptParameterAssignment", resourceCulture); }
		}

		internal static string PromptVariableOrder
		{
			get { return ResourceManager.GetString("PromptVariableOrder", resourceCulture); }
		}
	}
}
