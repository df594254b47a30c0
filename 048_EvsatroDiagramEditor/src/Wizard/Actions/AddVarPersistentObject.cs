/*
 * Wizard action that, only when the finder reports a target, asks the injected service to add an
 * object to the application, named with the CPU page's persistent variable list name and built
 * through the var-persistent object factory GUID.
 */
namespace Evsatro.DiagramEditor.Wizard.Actions;

using CdsObjectsHelper.Objects.Services;

using CommunityToolkit.Diagnostics;

using NextoSet;

using Evsatro.DiagramEditor.ModulePages.CPU;
using Evsatro.DiagramEditor.VickieDevices;
using Evsatro.Utilities;

/// <inheritdoc />
internal class AddVarPersistentObject : IConfigureRedundancyInWizardAction
{
    private readonly IAddNewObjectToApplication addNewObjectToApplication;
    private readonly INextoFinder<NextoNXTag> nextoNxFinder;

    public AddVarPersistentObject(IAddNewObjectToApplication addNewObjectToApplication, INextoFinder<NextoNXTag> nextoNxFinder)
    {
        Guard.IsNotNull(addNewObjectToApplication);
        Guard.IsNotNull(nextoNxFinder);

        this.addNewObjectToApplication = addNewObjectToApplication;
        this.nextoNxFinder = nextoNxFinder;
    }

    /// <inheritdoc />
    public void Execute()
    {
        // When IsTarget is false, Execute returns without touching the application.
        if (!this.nextoNxFinder.IsTarget)
        {
            return;
        }

        this.addNewObjectToApplication.Execute(CpuSoeConfigurationPage.SoePersistentVariableListName, CodesysGuids.VarPersistentObjectFactoryGuid);
    }
}
