using System;
using System.Globalization;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using CodeBase.CommonInterfaces;
using CodeBase.DeviceBinding;
using CodeBase.Helper;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Class that will validate the string in field to see if this matches a valid Mapping Channel
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingChannelVerifierAttribute : Attribute, IDeviceVerifier
    {
        /// <summary>
        /// Gets the Full Message in case of Error or Warning
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Gets the Short Message in case of Error or Warning
        /// </summary>
        public string ShortMessage { get; private set; }

        /// <summary>
        /// Gets the Severity level in the case of an eventual problem found by verifier
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Gets if save will be Denied
        /// </summary>
        public bool IsDeniedSave { get; private set; }

        /// <summary>
        /// Method that utilize the Channel property of the Mapping to see if it exists in the binded Mapping
        /// </summary>
        /// <param name="deviceBinding">Mapping device of which you want to validate the fields</param>
        /// <returns>True or False if the match is invalid</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // Same compile and locate skip as in the address verifier.
            var eManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();

            // To don't fill the message box with useless messages and we must check just in
            // the compile time and offline simulathion
            if (eManager != null && eManager.IsCompilingOrLocating)
            {
                return true;
            }

            var ioMapping = deviceBinding as IOMappingAbstract;
            var mappingDataElement = IOMappingCommonCode.GetIOMappingDataElement(deviceBinding);

            // We cant use the data element without your io mapping
            if (mappingDataElement == null || mappingDataElement.IoMapping == null)
            {
                return true;
            }

            // We need test if the visible name of the data element it is the same set in the I/O mapping tab
            if (mappingDataElement.VisibleName.Equals(ioMapping.Channel))
            {
                return true;
            }

            FullMessage = string.Format(
                CultureInfo.InvariantCulture,
                Strings.IOMappingChannelVerifier_InvalidChannelMessage,
                ioMapping.Channel,
                Property.GetPropertyName<string>(() => ioMapping.Channel),
                deviceBinding.MetaObject.Name);

            ShortMessage = FullMessage;
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }
    }
}
