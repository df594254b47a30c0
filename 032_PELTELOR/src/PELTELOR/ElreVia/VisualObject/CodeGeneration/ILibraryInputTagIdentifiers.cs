namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Names of the library's intern command tags that the input actions send (execute an
	/// application, the recipe commands, print, navigate to a URL), beside ILibraryIdentifiers.
	/// </summary>
	public interface ILibraryInputTagIdentifiers
	{
		string ExecuteApplicationOnClient { get; }
		string ExecuteApplicationOnPlc { get; }
		string SelectRecipeDefinition { get; }
		string SelectRecipe { get; }
		string ReadRecipe { get; }
		string WriteRecipe { get; }
		string LoadRecipe { get; }
		string SaveRecipe { get; }
		string CreateRecipe { get; }
		string DeleteRecipe { get; }
		string SaveRecipeAs { get; }
		string LoadRecipeFrom { get; }
		string Print { get; }
		string NavigateURL { get; }
	}
}
