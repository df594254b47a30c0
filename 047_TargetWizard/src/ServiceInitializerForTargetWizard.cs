using _3S.ElreVia.Core.Components;
using CdsObjectsHelper.Objects;
using DependencyInjection;
using TargetWizard.Handlers;
using TargetWizard.Programs;
using TargetWizard.Programs.Services;
using TargetWizard.Services;

namespace TargetWizard
{
    /// <summary>
    /// Registers the wizard's services in the product's container. The handlers run in the order
    /// they are registered: fieldbuses, main task, programs, other tasks, then the plug-ins'
    /// actions and after-actions.
    /// </summary>
    [TypeGuid("{0F3C6A2E-91B4-4D5A-8E07-6A2B3C4D5E6F}")]
    internal class ServiceInitializerForTargetWizard : IServiceInitializer
    {
        public void Initialize(IServiceBuilder builder)
        {
            builder.TransientServices
                .AddAs<ITargetWizardHandler>()
                    .Service<AddFieldbuses>()
                    .Service<CreateMainTask>()
                    .Service<CreatePrograms>()
                    .Service<CreateOtherTasks>()
                    .Service<RunWizardActions>()
                    .Service<RunWizardAfterActions>()
                .Add<IAddDevice, AddDevice>()
                .Add<IAddProgramToProject, AddProgramToProject>()
                .Add<IResolveProgramGroups, ResolveProgramGroups>()
                .Add<IResolveProgramsBuilder, ResolveProgramsBuilder>()
                .Add<IProgramsFactory, ProgramsFactory>()
                .Add<IIecLanguages, IecLanguages>()
                .Add(_ => AP.Deps.AddNewDeviceToProject)
                .Add(_ => AP.Deps.CreateMatchDeviceCriteria)
                .Add(_ => AP.Deps.AddNewPouToProject)
                .Add(_ => AP.Deps.AddNewTaskConfigToProject)
                .Add(_ => AP.Deps.AddNewTaskToProject);
            builder.ScopedServices
                .Add<ITargetWizardXmlProvider, TargetWizardXmlProvider>()
                .Add<ITargetWizardModelProvider, TargetWizardModelProvider>()
                .Add<IResolvedPrograms, ResolvedPrograms>()
                .Add(services => AP.Deps.FinderFactory.CreateFrom(services.GetService<CodeObject.ObjectRef>()))
                .Add(_ => AP.Deps.GroupEditorsManager.CreateGroup());
        }
    }
}
