/*
 * Supplies the properties-editor view for any object type implementing IVisualObject.
 * AcceptsObjectType decides which objects it serves, Create hands out a new
 * VisualPropertiesControl, and the name, description and icons are read from the engine's resource
 * manager.
 */
using System;
using System.Drawing;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Factory class for creating property control instances to display object properties.
	/// </summary>
	[TypeGuid("{358504D1-1E17-43E5-8E66-7E7719E67C39}")]
	public class VisualPropertiesControlFactory : IPropertiesEditorViewFactory
	{
		/// <summary>
		/// The stub argument is not used, so every call returns a fresh control and no state is
		/// shared between editors.
		/// </summary>
		public IPropertiesEditorView Create(IMetaObjectStub mos)
		{
			return new VisualPropertiesControl();
		}

		public bool AcceptsObjectType(System.Type objectType, System.Type[] embeddedObjectTypes)
		{
            // Only objectType decides acceptance; the embedded object types are ignored.
            if (objectType == null)
                return false;
            return typeof(IVisualObject).IsAssignableFrom(objectType);
		}

		public Icon LargeIcon
		{
			// The icon is looked up again on each get and is never cached here.
			get	{return ((IEngine)APEnvironment.Engine).ResourceManager.GetIcon(GetType(), 
					   "PELTELOR.ElreVia.VisualObject.Resources.VisualLarge.ico");}
		}

		public string Description
		{
			get {return ((IEngine)APEnvironment.Engine).ResourceManager.GetString(typeof(Strings), "VisualPropertiesControlFactory_Description");}
		}

		public string Name
		{
			get {return ((IEngine)APEnvironment.Engine).ResourceManager.GetString(typeof(Strings), "VisualPropertiesControlFactory_Name");}
		}

		public Icon SmallIcon
		{
			get	{return ((IEngine)APEnvironment.Engine).ResourceManager.GetIcon(GetType(), 
					  "PELTELOR.ElreVia.VisualObject.Resources.VisualSmall.ico");}
		}
	}
}
