namespace PELTELOR.ElreVia.VisualEditor
{
	using System;
	using System.Runtime;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Resources;
	using System.Reflection;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Components;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.Core.Views;


	/// <summary>
	/// Factory of the editor to view a visualization.
	/// </summary>
	[TypeGuid("{B51CE6DB-A985-4e51-A095-76663B0CAFD2}")]
	public class VisualEditorFactory : IModelessEditorViewFactory, IEditorViewFactory
	{

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="VisualEditorFactory"/> class.
		/// </summary>
		public VisualEditorFactory()
		{
		}

		#endregion

		#region Methods
		#region Create "objects"

		/// <summary>
		/// Creates an editor view for the editor window in the workspace area.
		/// </summary>
		/// <returns>An editor view.</returns>
		public IEditorView Create()
		{
			// The factory returns the compound editor, not a bare VisualEditor.
			// CoordinateStatusBar therefore reaches the inner editor through
			// CompoundVisualEditor.VisualEditor.
			return new CompoundVisualEditor();
		}
		#endregion

		/// <summary>
		/// Checks whether an object factory can create an object view.
		/// The string arguments describe the object and its interfaces to check.
		/// The given interface needs not support the object view factory interface.
		/// Objekt versions / GUIDs also need not be evaluated.
		/// See <see cref="System.Type.FullName"/> for object type naming conventions.
		/// Usually this method is called to find a suitable object factory for
		/// a certain object.
		/// </summary>
		/// <param name="stObjectItf">The string of the object interface type to check.</param>
		/// <param name="stEmbeddedObjectItf">The string of the embedded object interface type to check.</param>
		/// <returns>
		/// <c>true</c>, if this factory could create an object view for such an object; 
		/// otherwise, <c>false</c>.
		/// </returns>
		public bool CanAcceptObject(string stObjectItf, string stEmbeddedObjectItf)
		{
			// Exact comparison with the full name of IVisualObject. Interfaces derived from it are
			// not accepted here, unlike in AcceptsObjectType. The embedded interface name is
			// ignored.
			return 
				stObjectItf == typeof(VisualObject.IVisualObject).FullName;
		}

		/// <summary>
		/// Checks whether an object factory can create an object view for an object of type
		/// <paramref name="objectItfType"/>.
		/// </summary>
		/// <param name="objectItfType">The type of the object interface to check.</param>
		/// <param name="embeddedObjectItfTypes">The array of the types of the supplementary object interface or <c>null.</c>.</param>
		/// <returns>
		/// <c>true</c> if this factory could create an object view for such an object; 
		/// otherwise, <c>false</c>.
		/// </returns>
		public bool AcceptsObjectType(Type objectItfType, Type[] embeddedObjectItfTypes)
		{
			// Accepts IVisualObject and every type assignable to it. The embedded types are not
			// looked at, so null for them is fine.
			return typeof(VisualObject.IVisualObject).IsAssignableFrom(objectItfType);
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets the large icon for this object type.
		/// </summary>
		/// <value>The icon.</value>
		public Icon LargeIcon
		{
			get
			{
				// Both sizes use the same small icon.
				return this.SmallIcon;
			}
		}

		/// <summary>
		/// Gets the description for the object type.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get
			{
				// Looked up by key on every read, so the text follows the current UI culture.
				return _resourceMgr.GetString("VisualEditorFactory_Description");
			}
		}

		/// <summary>
		/// Gets the name of the object type.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return Strings.Visualization_Name;
			}
		}

		/// <summary>
		/// Gets the small icon for this object type.
		/// </summary>
		/// <value>The icon.</value>
		public Icon SmallIcon
		{
			get
			{
				return Icons.VisuIconSmall;
			}
		}

		#endregion

		#region Static

		/// <summary>
		/// Global object type ID.
		/// </summary>
		/// <value>The type of the GUID.</value>
		public static Guid TypeGuid
		{
			get
			{
				// Reads the GUID from the TypeGuid attribute on this class. The attribute must
				// stay on the class, because index 0 of an empty array throws.
				return ((TypeGuidAttribute)typeof(VisualEditorFactory).
					GetCustomAttributes(typeof(TypeGuidAttribute), false)[0]).Guid;
			}
		}

		#endregion

		/// <summary>
		/// One resource manager per factory instance, using the resources of Strings.
		/// </summary>
		private System.Resources.ResourceManager _resourceMgr = new System.Resources.ResourceManager(typeof(Strings));

	}
}
