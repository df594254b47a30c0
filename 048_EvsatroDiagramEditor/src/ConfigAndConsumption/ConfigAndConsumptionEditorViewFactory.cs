using System;
using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.ConfigAndConsumption
{
	/// <summary>
	/// Factory class for the ConfigAndConsumptionEditorView component.
	/// </summary>
	[TypeGuid("{13B4C5D8-AF88-45FA-A05C-263A518F738E}")]
	public class ConfigAndConsumptionEditorViewFactory : IModelessEditorViewFactory
	{
		#region Public Properties

		/// <summary>
		/// Gets the description of editor component
		/// </summary>
		public string Description => "Shows an editor for Configurantion and Consumption objects";

		/// <summary>
		/// Gets a big icon (for example, 32x32 pixels) for object, to be shown in lists
		/// </summary>
		public Icon LargeIcon => Icons.ConfigAndConsumption;

		/// <summary>
		/// Gets the name of editor component
		/// </summary>
		public string Name => ConfigAndConsumptionCommon.DefaultName;

		/// <summary>
		/// Gets small icon (for example, 16x16 pixels) for object, to be shown in tabs and other, small items
		/// </summary>
		public Icon SmallIcon => Icons.ConfigAndConsumption;

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Returns a new ConfigAndConsumptionEditorView instance
		/// </summary>
		/// <returns>Created IEditorView instance</returns>
		public IEditorView Create()
		{
			return new ConfigAndConsumptionEditorView();
		}

		/// <summary>
		/// Uses the same acceptance rule as the editor factory, so a view exists for every object
		/// the editor accepts.
		/// </summary>
		public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
		{
			return ConfigAndConsumptionCommon.AcceptsObjectType(objectType, embeddedObjectTypes);
		}

		#endregion Public Methods
	}
}
