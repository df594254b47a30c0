/*
 * For each program the wizard resolved, finds its POU in the project and has a per-POU service add
 * modification protection to it. Each addition runs inside RunWithPreventModificationSuppressed,
 * scoped to that POU's stub. Programs whose POU is missing, and names with no service, are skipped
 * without error.
 */
namespace Evsatro.DiagramEditor.Wizard.Actions
{
	using CommunityToolkit.Diagnostics;
	using CdsObjectsHelper.Objects;
	using Protocols.PreventModification;
	using _3S.ElreVia.Core.Objects;
	using TargetWizard.Programs;
	using Evsatro.DiagramEditor.Wizard.Services.Objects;
	using NextoSystem.Wizard.Actions;

	internal class ConfigurePreventModificationForPrograms : INextoSystemTargetWizardAction
	{
		private readonly IResolvedPrograms resolvedPrograms;
		private readonly IFinder finder;
		private readonly IPreventObjectModification preventModification;
		private readonly IPouServiceProvider pouServiceProvider;

		public ConfigurePreventModificationForPrograms(
			IResolvedPrograms resolvedPrograms, IFinder finder,
			IPreventObjectModification preventModification, IPouServiceProvider pouServiceProvider)
		{
			Guard.IsNotNull(resolvedPrograms, nameof(resolvedPrograms));
			Guard.IsNotNull(finder, nameof(finder));
			Guard.IsNotNull(preventModification, nameof(preventModification));
			Guard.IsNotNull(pouServiceProvider, nameof(pouServiceProvider));
			this.resolvedPrograms = resolvedPrograms;
			this.finder = finder;
			this.preventModification = preventModification;
			this.pouServiceProvider = pouServiceProvider;
		}

		public void Execute()
		{
			foreach (var program in resolvedPrograms.Programs)
			{
				// Skips the program when the lookup returns null or a result that is not an
				// IMetaObjectStub.
				if (finder.GetPou(program.Name) is not IMetaObjectStub pouStub)
				{
					continue;
				}

				preventModification.RunWithPreventModificationSuppressed(_ =>
				{
					// The callback ignores its argument and uses the program name and stub
					// captured from the loop.
					AddPreventModification(program.Name, pouStub);
				}, pouStub);
			}
		}

		/// <summary>
		/// A POU name for which the provider returns no service is left unchanged.
		/// </summary>
		public void AddPreventModification(string pouName, IMetaObjectStub pouStub)
		{
			if (pouServiceProvider.TryGetService(pouName, out var service))
			{
				// The service is keyed by name, but the protection targets the stub's project
				// handle and object GUID.
				service.AddPreventModification(pouStub.ProjectHandle, pouStub.ObjectGuid);
			}
		}
	}
}
