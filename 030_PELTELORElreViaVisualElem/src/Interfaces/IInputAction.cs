namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>One action an input event of a visual element runs (write a variable, change the visualisation, ...).</summary>
	public interface IInputAction
	{
		/// <summary>Shows the action's settings in its control (the one its factory creates).</summary>
		void Load(System.Windows.Forms.Control control, IVisualElem elem);

		/// <summary>Takes the settings the user made in the control.</summary>
		void Save(System.Windows.Forms.Control control);

		/// <summary>The IEC code that runs the action.</summary>
		string GenerateSTCode(IInputCodeGenerationData data);
	}

	/// <summary>An input action that says whether its code needs the element's instance.</summary>
	public interface IInputAction2 : IInputAction
	{
		bool RequiresElementInstance { get; }

		/// <summary>Shows the settings in the control, for the visualisation of the given project.</summary>
		void Load(System.Windows.Forms.Control control, int nProjectHandle, System.Guid gdOwningObject, IVisualElem elem);

		/// <summary>The action's kind as the user reads it.</summary>
		string LocalizedName { get; }
	}

	public interface IInputAction3 : IInputAction2
	{
	}

	/// <summary>An input action whose IEC snippets (expressions the user typed) can be read and replaced one by one.</summary>
	public interface IInputAction4 : IInputAction3
	{
		System.Collections.Generic.IEnumerable<IInputCodeSnippet> STSnippets { get; }

		/// <summary>Replaces the snippet of the tag; false when the action has no such snippet.</summary>
		bool SetSnippetValue(string stSnippet, byte btTag);
	}
}
