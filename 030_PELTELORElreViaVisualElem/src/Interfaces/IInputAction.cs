namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>One action an input event of a visual element runs (write a variable, change the visualisation, ...).</summary>
	public interface IInputAction
	{
		/// <summary>The action's structured text, for the element and variables the data gives.</summary>
		string GenerateSTCode(IInputCodeGenerationData data);
	}

	/// <summary>An input action that says whether its code needs the element's instance.</summary>
	public interface IInputAction2 : IInputAction
	{
		bool RequiresElementInstance { get; }

		/// <summary>The action's name in the user's language.</summary>
		string LocalizedName { get; }

		/// <summary>Shows the action's settings in its factory's control (the input configuration's), for the element
		/// of the project and object given.</summary>
		void Load(System.Windows.Forms.Control control, int nProjectHandle, System.Guid gdOwningObject, IVisualElem elem);

		/// <summary>Takes the settings of the control over. (Its implementation lists it with IInputAction, whose
		/// implementers with no settings of their own have none to take.)</summary>
		void Save(System.Windows.Forms.Control control);
	}

	public interface IInputAction3 : IInputAction2
	{
	}

	/// <summary>An input action whose IEC snippets (expressions the user typed) can be read and replaced one by one.</summary>
	public interface IInputAction4 : IInputAction3
	{
		System.Collections.Generic.IEnumerable<IInputCodeSnippet> STSnippets { get; }

		/// <summary>Replaces the text of the snippet with the tag; false where the action has no such snippet.</summary>
		bool SetSnippetValue(string stSnippet, byte btTag);
	}
}
