using System;
using System.Collections.Generic;
using Protocols.AdjustingMappings;
using Protocols.PreventModification;
using DeviceBinding;
using DeviceBinding.Mappings;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.TargetSettings;
using CdsObjectsHelper.Editors;
using Protocols.Diagnostic;
using Protocols.UpdateParameters;
using CodeBase.CommonInterfaces;
using Protocols.DataLocation;

namespace Protocols
{
	/// <summary>
	///     This interface is the available Dependencies for our Plugin
	/// </summary>
	internal interface IDependencies
	{
		#region 3S-Components

		/// <summary>
		///     Accessor-Property for <see cref="IDeviceAdapterFactory"/>
		/// </summary>
		IDeviceAdapterFactory DeviceAdapterFactory { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IDeviceEditorWrapperFactory"/>
		/// </summary>
		IDeviceEditorWrapperFactory DeviceEditorWrapperFactory { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IDeviceRepository"/>
		/// </summary>
		IDeviceRepository DeviceRepository { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IEngine3"/>
		/// </summary>
		IEngine3 Engine { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IEventManager"/>
		/// </summary>
		IEventManager EventMgr { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IGroupEditorsManager"/>
		/// </summary>
		IGroupEditorsManager GroupEditorsMgr { get; }

		/// <summary>
		///     Accessor-Property for <see cref="ILanguageModelManager21"/>
		/// </summary>
		ILanguageModelManager21 LanguageModelMgr { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IObjectManager8"/>
		/// </summary>
		IObjectManager8 ObjectMgr { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IOptionStorage"/>
		/// </summary>
		IOptionStorage OptionStorage { get; }

		/// <summary>
		///     Accessor-Property for <see cref="ITargetSettingsManager2"/>
		/// </summary>
		ITargetSettingsManager2 TargetSettingsMgr { get; }

		#endregion 3S-Components

		#region Custom-Components

		/// <summary>
		///     Accessor-Property for mapping adjusting factories
		/// </summary>
		IEnumerable<IMappingAdjusterFactory> MappingAdjusterFactories { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IMappingVariableFactory"/>
		/// </summary>
		IMappingVariableFactory MappingVariableFactory { get; }

		/// <summary>
		///     Legacy code. It was kept only to allow opening of old projects.
		/// </summary>
		[Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
		IEnumerable<IOverridePreventModificationProperty> OverridePreventModificationProperty { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IOverridePreventModification"/>
		/// </summary>
		IEnumerable<IOverridePreventModification> OverridePreventModifications { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IPreventObjectModification"/>
		/// </summary>
		IPreventObjectModification PreventObjectModification { get; }

		/// <summary>
		///     Accessor-Property for <see cref="ISeparatedDiagnosticVariable"/>
		/// </summary>
		ISeparatedDiagnosticVariable SeparatedDiagnosticVariableOrNull { get; }

		/// <summary>
		///     Accessor-Property for <see cref="IStoreDiagnosticVariable"/>
		/// </summary>
		IStoreDiagnosticVariable StoreDiagnosticVariable { get; }

		/// <summary>
		///     Accessor-Property for diagnostic variable settings
		/// </summary>
		IEnumerable<IDiagnosticVariableSettings> DiagnosticVariableSettings { get; }

		/// <summary>
		///     Accessor-Property for update parameter address types
		/// </summary>
		IEnumerable<IBindingTypeProvider> UpdateParameterAddressType { get; }

		#endregion Custom-Components

		#region Factories

		/// <summary>
		/// Tries to create the data location providers.
		/// </summary>
		/// <returns>Returns a enumerable containing all <see cref="IDataLocationProvider"/> that were found.</returns>
		IEnumerable<IDataLocationProvider> TryCreateDataLocationProviders();

		/// <summary>
		///     Tries to create the diagnostic variable form plugin providers.
		/// </summary>
		/// <returns>Returns a enumerable containing all <see cref="IDiagnosticVariableFormPluginProvider"/> that were found.</returns>
		IEnumerable<IDiagnosticVariableFormPluginProvider> TryCreateDiagnosticVariableFormPluginProviders();

		/// <summary>
		///     Tries to create the server diagnostic providers.
		/// </summary>
		/// <returns>Returns a enumerable containing all <see cref="IServerDiagnosticProvider"/> that were found.</returns>
		IEnumerable<IServerDiagnosticProvider> TryCreateServerDiagnosticProviders();

		#endregion Factories
	}
}
