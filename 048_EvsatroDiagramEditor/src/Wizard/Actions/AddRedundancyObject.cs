using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Redundancy;
using CdsObjectsHelper.Objects.Services;
using CodeBase.Guids;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Wizard.Actions
{
	/// <summary>
	/// Implementation of <see cref="IConfigureRedundancyInWizardAction"/>>
	/// to add a redundancy object.
	/// </summary>
	internal class AddRedundancyObject : IConfigureRedundancyInWizardAction
	{
		private readonly IAddNewObjectToApplication addNewObjectToApplication;

		/// <summary>
		/// Creates a new instance of <see cref="AddRedundancyObject"/> object.
		/// </summary>
		/// <param name="addNewObjectToApplication">Service for adding a new object to application.</param>
		public AddRedundancyObject(IAddNewObjectToApplication addNewObjectToApplication)
		{
			Guard.IsNotNull(addNewObjectToApplication, nameof(addNewObjectToApplication));
			this.addNewObjectToApplication = addNewObjectToApplication;
		}

		/// <summary>
		/// Executes this action by adding a redundancy object.
		/// </summary>
		public void Execute()
		{
			// The object is created with no name and no factory arguments.
			var addNewObjectToApplicationGuid = CodesysGuids.RedundancyObjectFactoryGuid;
			var addOptions = AddOptions.None;
			var optionalObjectFactoryArguments = new string[] { };

			// The callback sets LocatedHidden on the new object, so the redundancy object is
			// hidden in the project tree.
			addNewObjectToApplication.Execute<IRedundancyObject>(
				objectName: null,
				addNewObjectToApplicationGuid,
				addingOption: addOptions,
				optionalObjectFactoryArguments,
				redundancyObject => { redundancyObject.LocatedHidden = true; });
		}
	}
}
