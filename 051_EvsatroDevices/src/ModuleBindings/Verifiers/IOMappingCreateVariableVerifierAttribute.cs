/*
 * Rejects a Mapping value that is neither empty nor one of "New" and "Existent", recording an
 * error that blocks saving. Checks are skipped during compile or locate.
 */
namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    using CodeBase.CommonInterfaces;
    using CodeBase.Helper;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Messages;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using CodeBase.DeviceBinding;
    using DeviceBinding.Verifiers;
    using Evsatro.Resources;

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingCreateVariableVerifierAttribute : Attribute, ILegacyDeviceVerifier, IDeviceMessage
    {
        public string FullMessage { get; private set; }

        public string ShortMessage { get; private set; }

        public Severity Severity { get; private set; }

        public bool IsDeniedSave { get; private set; }

        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            var eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();
            if (eventManager != null && eventManager.IsCompilingOrLocating)
            {
                return true;
            }

            var ioMappingAbstract = deviceBinding as IOMappingAbstract;
            // Empty or whitespace passes. The comparison is exact, but the Mapping setter already
            // turns any casing of the two words into these forms, so only other text such as
            // "Create" fails here. The message lists both accepted words.
            if (!string.IsNullOrWhiteSpace(ioMappingAbstract.Mapping) && !ioMappingAbstract.Mapping.Equals("New") && !ioMappingAbstract.Mapping.Equals("Existent"))
            {
                string message = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingCreateVariableVerifier_InvalidValueMessage, ioMappingAbstract.Mapping, Property.GetPropertyName(() => ioMappingAbstract.Mapping), "New", "Existent");
                this.FullMessage = message;
                this.ShortMessage = message;
                this.Severity = Severity.Error;
                this.IsDeniedSave = true;

                return false;
            }

            return true;
        }
    }
}
