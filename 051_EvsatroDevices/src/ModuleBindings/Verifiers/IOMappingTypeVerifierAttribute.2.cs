using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.Common.Public;
using _3S.ElreVia.LanguageModelAbstract;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ApplicationObject;
using System;
using CodeBase;
using CodeBase.CommonInterfaces;
using CodeBase.DeviceBinding;
using CodeBase.Helper;
using IEC61131.Data;
using static IEC61131.Data.DataType;
using System.Globalization;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Class defines generic Variable Validation Rule
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingTypeVerifierAttribute : Attribute, IDeviceVerifier
    {
        #region IDeviceVerifier Members

        /// <summary>
        /// Saves a message for message manager
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Saves a message for message manager
        /// </summary>
        public string ShortMessage { get; private set; }

        /// <summary>
        /// Saves a severity for message manager
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Indicates whether saving is denied
        /// </summary>
        public bool IsDeniedSave { get; private set; }

        /// <summary>
        /// Verifier method
        /// </summary>
        /// <param name="deviceBinding">Corresponding device binding</param>
        /// <returns>Result of verification</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            // The system event manager is used because the IOMapping helpers would trigger the
            // checker through the project one.
            IEventManager eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>(); // do not use project eventmanager -- IOMappingCommonCode methods trigger Checker!

            if (eventManager != null && eventManager.IsCompilingOrLocating)
                return true;


            IOMappingAbstract ioMapp = deviceBinding as IOMappingAbstract;
            IDataElement4 dataElement = IOMappingCommonCode.GetIOMappingDataElement(deviceBinding);

            // Without a resolved data element that has an IO mapping, there is no type to compare
            // against, so the check passes.
            if (dataElement == null || dataElement.IoMapping == null)
            {
                return true;
            }

            // An empty Type is accepted, otherwise it must equal the element's BaseType, ignoring
            // case, so "int" matches "INT". ioMapp is not null-checked, so a binding of another
            // type throws here.
            if (string.IsNullOrWhiteSpace(ioMapp.Type) || ioMapp.Type.Equals(dataElement.BaseType, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // The message shows the entered type, the property name and the expected base type.
            FullMessage = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingTypeVerifier_InvalidTypeMessage,
                                        ioMapp.Type,
                                        ((System.Linq.Expressions.Expression<Func<string>>)(() => ioMapp.Type)).GetPropertyName(),
                                        dataElement.BaseType);

            ShortMessage = FullMessage;
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }

        #endregion
    }
}
