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
	}
}
