/*
 * Checks that an I/O mapping's Channel equals the visible name of the data element it points to.
 * Checks are skipped during compile or locate, and when no data element with an IoMapping is
 * found. A mismatch records an error that blocks saving; on success the message properties are
 * left unchanged.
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
    public sealed class IOMappingChannelVerifierAttribute : Attribute, ILegacyDeviceVerifier, IDeviceMessage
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

            var ioMapp = deviceBinding as IOMappingAbstract;
            var ioMappingDataElement = IOMappingCommonCode.GetIOMappingDataElement(deviceBinding);
            if (ioMappingDataElement == null || ioMappingDataElement.IoMapping == null)
            {
                return true;
            }

            // The comparison is exact and case-sensitive, so "Ch1" does not match "ch1".
            if (ioMappingDataElement.VisibleName.Equals(ioMapp.Channel))
            {
                return true;
            }

            // MetaObject is non-null here, because GetIOMappingDataElement returns null without
            // it.
            FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingChannelVerifier_InvalidChannelMessage, ioMapp.Channel, Property.GetPropertyName(() => ioMapp.Channel), deviceBinding.MetaObject.Name);
            ShortMessage = FullMessage;
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }
    }
}
