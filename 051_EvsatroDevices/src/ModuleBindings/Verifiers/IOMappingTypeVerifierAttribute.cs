/*
 * Checks that the Type text of an IOMappingAbstract binding agrees with the BaseType of the data
 * element that IOMappingCommonCode.GetIOMappingDataElement finds for it. The check is skipped
 * while compiling or locating. It passes when there is no element, the element has no IoMapping,
 * or Type is blank. A mismatch puts one error text into both messages and denies saving.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using CodeBase.CommonInterfaces;
using CodeBase.Helper;
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Verifiers;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// The IOMappingTypeVerifierAttribute class checks if the type specified at IEC Object Mapping parameter is compatible with target parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingTypeVerifierAttribute : Attribute, ILegacyDeviceVerifier, IDeviceMessage
    {
        /// <summary>
        /// Returns true for anything it cannot or need not check; the message properties change
        /// only when false is returned.
        /// </summary>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            IEventManager evMgr = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();

            if (evMgr != null && evMgr.IsCompilingOrLocating)
            {
                return true;
            }

            IOMappingAbstract ioMapp = deviceBinding as IOMappingAbstract;
            IDataElement4 dataElement = IOMappingCommonCode.GetIOMappingDataElement(deviceBinding);
            if (dataElement == null)
            {
                return true;
            }

            if (dataElement.IoMapping == null)
            {
                return true;
            }

            // The comparison ignores case, so a Type of "int" matches a BaseType of "INT"; a blank
            // or whitespace Type means no type was given and passes.
            if (string.IsNullOrWhiteSpace(ioMapp.Type) || ioMapp.Type.Equals(dataElement.BaseType, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // The message names the given type, the property and the expected base type.
            FullMessage = string.Format(CultureInfo.InvariantCulture, Resources.Strings.IOMappingTypeVerifier_InvalidTypeMessage, ioMapp.Type, Property.GetPropertyName<string>(() => ioMapp.Type), dataElement.BaseType);

            ShortMessage = FullMessage;
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }

        public string FullMessage
        {
            get;
            private set;
        }

        public string ShortMessage
        {
            get;
            private set;
        }

        public Severity Severity
        {
            get;
            private set;
        }

        public bool IsDeniedSave
        {
            get;
            private set;
        }
    }
}
