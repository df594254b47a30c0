namespace PELTELOR.ElreVia.VisualEditor
{
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Messages;

	/// <summary>
	/// The category of the visualisation's messages in the message list (the one the visualisation
	/// object asks for by its type GUID). Every instance is the one category.
	/// </summary>
	[TypeGuid("{8287E7E9-1EBD-4310-B0F8-4E70247E8C0E}")]
	public class VisualMessageCategory : IMessageCategory
	{
		public string Text
		{
			get { return APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), "VisualMessageCategory_Text"); }
		}

		public System.Drawing.Icon Icon
		{
			// The category shows no icon of its own.
			get { return null; }
		}

		public override bool Equals(object obj)
		{
			return obj is VisualMessageCategory;
		}

		public override int GetHashCode()
		{
			return typeof(VisualMessageCategory).GetHashCode();
		}
	}
}
