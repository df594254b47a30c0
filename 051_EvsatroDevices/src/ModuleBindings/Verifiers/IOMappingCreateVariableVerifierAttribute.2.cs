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
using Evsatro.Resources;
using System.Globalization;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Class defines generic Variable Validation Rule
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingCreateVariableVerifierAttribute : Attribute, IDeviceVerifier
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
            // The system-wide event manager is queried rather than the project one, as the
            // existing note says, because the shared IOMapping helpers trigger the checker.
            IEventManager eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>(); // do not use project eventmanager -- IOMappingCommonCode methods trigger Checker!

            // While the project is compiling or locating, the check is skipped and reports
            // success, so no message is raised mid-build.
            if (eventManager != null && eventManager.IsCompilingOrLocating)
                return true;

            IOMappingAbstract ioMapp = deviceBinding as IOMappingAbstract;
            // Mapping may be empty or whitespace, or exactly "New" or "Existent"; the comparison
            // is ordinal and case-sensitive, so "new" is rejected. The cast result is dereferenced
            // without a null check, so a binding that is not an IOMappingAbstract throws here.
            if (!string.IsNullOrWhiteSpace(ioMapp.Mapping) && !ioMapp.Mapping.Equals("New") && !ioMapp.Mapping.Equals("Existent"))
            {
                // The message gets the bad value, the property name taken from the expression
                // tree, and the two allowed values.
                string message = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingCreateVariableVerifier_InvalidValueMessage, ioMapp.Mapping,
                                               ((System.Linq.Expressions.Expression<Func<string>>)(() => ioMapp.Mapping)).GetPropertyName(), "New", "Existent");

                FullMessage = message;
                ShortMessage = message;
                Severity = Severity.Error;
                // An invalid mapping mode is an error that blocks saving.
                IsDeniedSave = true;
                return false;
            }

            return true;
        }

        #endregion
    }
}
