/*
 * Rejects an I/O mapping whose Variable text the language model of the primary project's active
 * application classifies as a literal expression rather than something else. The check runs only
 * outside compile and locate, only for I/O mapping bindings, and only when a precompile context
 * can be obtained. Otherwise it passes. A rejection fills the message, severity and denied-save
 * properties and returns false.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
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
    public sealed class IOMappingVariableVerifierAttribute : Attribute, IDeviceVerifier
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
            IEventManager eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>(); // do not use project eventmanager -- IOMappingCommonCode methods trigger Checker!

            // Skipping during compile or locate reports the binding as valid.
            if (eventManager != null && eventManager.IsCompilingOrLocating)
                return true;

            IOMappingAbstract ioMappingAbstract = deviceBinding as IOMappingAbstract;

            if (ioMappingAbstract == null)
                return true;

            // The primary project may be null, for example when no project is open, and then no
            // context is requested.
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            IPreCompileContext preCompileContext = project != null ? SystemInstances.LanguageModelMgr.GetPrecompileContext(project.ActiveApplication) : null;

            // Without a precompile context the Variable text cannot be classified, so it is
            // accepted.
            if (preCompileContext != null)
            {
                IExpressionInfo exprInfo = preCompileContext.GetExpressionInfo(project.ActiveApplication, ioMappingAbstract.Variable);

                // Missing expression info or a missing expression passes. Only an expression the
                // model marks as literal is refused.
                if (exprInfo != null && exprInfo.Expression != null && exprInfo.Expression.IsLiteral)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingVariableVerifier_InvalidValueMessage, ioMappingAbstract.Variable,
                                                   ((System.Linq.Expressions.Expression<Func<string>>)(() => ioMappingAbstract.Variable)).GetPropertyName());
                    FullMessage = message;
                    ShortMessage = message;
                    Severity = Severity.Error;
                    IsDeniedSave = true;
                    return false;
                }
            }

            // Success leaves any message and severity from an earlier failing call unchanged.
            return true;
        }

        #endregion
    }
}
