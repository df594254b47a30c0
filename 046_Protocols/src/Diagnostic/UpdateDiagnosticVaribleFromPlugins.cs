/*
 * Supplies diagnostic variables for devices whose binding types come from plugin assemblies. On
 * first use, each plugin provider is turned once into a record holding a display name, a
 * diagnostic kind and the IDeviceDiagnostic binding types found in the provider's assembly.
 * GetVariables builds an adapter for every record of the requested kind, loads the target's
 * diagnostic devices and yields one declaration per device, writing the variable name back to the
 * device when it differs. IsUpdateDiagnosticVariable asks the same adapters whether an object is a
 * device they handle.
 */
namespace Protocols.Diagnostic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using CodeBase.Gvl;
    using CommunityToolkit.Diagnostics;
    using DeviceBinding;
    using NetExtensions;
    using Utility;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.VarDeclObject;
    using static Protocols.AP;

    [TypeGuid("{a555b04d-80eb-4708-bef3-b371de2e9952}")]
    [SystemInterface(nameof(UpdateDiagnosticVaribleFromPlugins))]
    public class UpdateDiagnosticVaribleFromPlugins : BaseUpdateDiagnosticVariable
    {
        /// <summary>
        /// Lazy in its default thread-safe mode runs the provider scan at most once per instance,
        /// at the first call that needs it.
        /// </summary>
        private readonly Lazy<IList<DiagnosticVariableFromPlugin>> lazyDiagnosticVariableFromPlugins =
            new Lazy<IList<DiagnosticVariableFromPlugin>>(CreateDiagnosticVariableFromPlugins);

        private IList<DiagnosticVariableFromPlugin> DiagnosticVariableFromPlugins
            => this.lazyDiagnosticVariableFromPlugins.Value;

        public override IEnumerable<IVarDeclaration> GetVariables(
            IMetaObjectStub targetStub,
            DiagnosticKind diagnosticKind,
            string gvlName)
        {
            // Guard throws ArgumentNullException for a null target or a null GVL name.
            Guard.IsNotNull(targetStub, nameof(targetStub));
            Guard.IsNotNull(gvlName, nameof(gvlName));

            // Adapters are created anew on each call. The result is lazy, so devices are loaded
            // and saved only while the caller enumerates it.
            var adapters = this.GetDiagnosticVariableFromPlugins(diagnosticKind).Select(CreateDeviceAdapter);
            var variables = adapters
                .SelectMany(adapter => this.GetVariables(adapter, targetStub, gvlName));

            return variables;
        }

        public override bool IsUpdateDiagnosticVariable(int projectHandle, Guid objectGuid)
        {
            var stub = CodeObject.Stubber.ToStub(projectHandle, objectGuid);

            // True when any plugin's adapter accepts the object as a valid device; with no plugins
            // the result is false.
            var result = this.DiagnosticVariableFromPlugins.Select(CreateDeviceAdapter)
                         .Where(adapter => adapter.IsValidDevice(stub)).Any();

            return result;
        }

        private static IDeviceAdapter CreateDeviceAdapter(DiagnosticVariableFromPlugin diagFromPlugin)
            => Deps.DeviceAdapterFactory.Create(diagFromPlugin.DeviceBindingTypes);

        private IEnumerable<DiagnosticVariableFromPlugin> GetDiagnosticVariableFromPlugins(
            DiagnosticKind diagnosticKind)
            => this.DiagnosticVariableFromPlugins.Where(d => d.DiagnosticKind == diagnosticKind);

        private IEnumerable<IVarDeclaration> GetVariables(
            IDeviceAdapter deviceAdapter,
            IMetaObjectStub targetStub,
            string gvlName)
        {
            var deviceDiagnostics = deviceAdapter.LoadDevicesFrom(targetStub).OfType<IDeviceDiagnostic>();
            foreach (var deviceDiagnostic in deviceDiagnostics)
            {
                // Example: a device named Port1 in GVL Diagnostics yields Diagnostics.DG_Port1,
                // typed by the device's DiagnosticVarType tag.
                var name = StringUtil.FormatStr("DG_{0}", deviceDiagnostic.MetaObject.Name);
                var diagnosticVariable = gvlName + "." + name;
                var type = deviceAdapter.GetCustomTag(deviceDiagnostic, "DiagnosticVarType");

                // Saves only when the stored reference differs, so repeated updates leave
                // unchanged devices untouched.
                if (deviceDiagnostic.DiagnosticVariable != diagnosticVariable)
                {
                    deviceDiagnostic.DiagnosticVariable = diagnosticVariable;
                    deviceAdapter.SaveDevice(deviceDiagnostic);
                }

                yield return new GvlVarDeclaration(diagnosticVariable, type);
            }
        }

        private static IList<DiagnosticVariableFromPlugin> CreateDiagnosticVariableFromPlugins()
        {
            var plugins = from provider in Deps.TryCreateDiagnosticVariableFormPluginProviders()
                          select CreateDiagnosticVariableFromPlugin(provider);
            var result = plugins.ToReadOnlyCollection();

            return result;
        }

        private static DiagnosticVariableFromPlugin CreateDiagnosticVariableFromPlugin(
            IDiagnosticVariableFormPluginProvider provider)
        {
            var assembly = provider.GetType().Assembly;
            // The assembly title names the plugin; without that attribute the full assembly name
            // is used.
            var name = assembly.GetCustomAttribute<System.Reflection.AssemblyTitleAttribute>()?.Title ??
                       assembly.FullName;
            // Only binding types assignable to IDeviceDiagnostic are kept, because GetVariables
            // reads only such devices.
            var diagnosticDeviceBindingTypes = Protocols.AP.Deps.DeviceAdapterFactory
                                             .ScanTypesFromAssembly(assembly).Where(
                                                 deviceBindingType =>
                                                     typeof(IDeviceDiagnostic).IsAssignableFrom(deviceBindingType));
            var diagnosticVariableFromTheParticularPlugin = new DiagnosticVariableFromPlugin(
                name,
                provider.DiagnosticKind,
                diagnosticDeviceBindingTypes);

            return diagnosticVariableFromTheParticularPlugin;
        }
    }
}
