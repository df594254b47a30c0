using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.Forms.BasePages;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.ConfigAndConsumption
{
	/// <summary>
	/// Factory that adds the object through the new-object wizard; its name and namespace come from
	/// ConfigAndConsumptionCommon.
	/// </summary>
	[TypeGuid("88D86CEE-1B69-44FF-A5BF-87A6907009D2")]
	public class ConfigAndConsumptionObjectFactory : IObjectFactory
	{
		private NewObjectWizardPage _wizardPage;

		/// <summary>
		/// One wizard page is created per factory and reused for every object it creates.
		/// </summary>
		public ConfigAndConsumptionObjectFactory()
		{
			_wizardPage = new NewObjectWizardPage();
		}

		/// <summary>
		/// Gets the description associated to the object being created
		/// </summary>
		public string Description => Evsatro.Resources.Strings.ConfigAndConsumption_Description;

		/// <summary>
		/// Gets an array containing the type of all embedded objects supported by the object being created
		/// </summary>
		public Type[] EmbeddedObjectTypes => new Type[0];

		/// <summary>
		/// Gets a big icon (for example, 32x32 pixels) for object, to be shown in lists
		/// </summary>
		public Icon LargeIcon => Icons.ConfigAndConsumption;

		/// <summary>
		/// Gets the name of the object being created
		/// </summary>
		public string Name => ConfigAndConsumptionCommon.DefaultName;

		/// <summary>
		/// Gets the namespace used when creating default name and Guid
		/// </summary>
		public Guid Namespace => ConfigAndConsumptionCommon.DefaultNameSpace;

		/// <summary>
		/// Gets the base name used when creating a default name. CoDeSys compliantly merge Namespace and ObjectBaseName to generate a default unique name, based on existing objects.
		/// </summary>
		public string ObjectBaseName => ConfigAndConsumptionCommon.DefaultName;

		/// <summary>
		/// Gets the control used to change name and description of object being created
		/// </summary>
		public Control ObjectNameControl => _wizardPage.ObjectNameControl;

		/// <summary>
		/// Gets type of object created by factory
		/// </summary>
		public Type ObjectType => ConfigAndConsumptionCommon.Type;

		/// <summary>
		/// Gets a small icon (for example, 16x16 pixels) for object, to be shown in tabs and other, small items
		/// </summary>
		public Icon SmallIcon => Icons.ConfigAndConsumption;

		/// <summary>
		/// Gets the control with all controls used to manage the wizard page
		/// </summary>
		public Control WizardPage => _wizardPage;

		/// <summary>
		/// Returns information about the possibility of inserting an object of the type being created under a parent object
		/// </summary>
		public bool AcceptsParentObject(IObject parentObject)
		{
			return ConfigAndConsumptionCommon.AcceptsParentObject(parentObject);
		}

		/// <summary>
		/// Creates and returns the object being created. This method is called if no controls on the wizard page are used
		/// </summary>
		public IObject Create(string[] stBatchArguments)
		{
			return Create();
		}

		/// <summary>
		/// Creates and returns the object being created. The method is called if controls on the wizard page are used
		/// </summary>
		public IObject Create()
		{
			return new ConfigAndConsumptionObject();
		}

		/// <summary>
		/// Method is called after the object has been created, so that the factory can perform additional actions after a new object has been created
		/// </summary>
		public void ObjectCreated(int nProjectHandle, Guid guidObject)
		{
			// nothing to do
		}
	}
}
