/*
 * Rejects an IOMappingAbstract binding whose Variable text the language model reports as a literal
 * expression. It asks the precompile context of the primary project's active application for
 * expression info on that text. Checking is skipped while compiling or locating, for other binding
 * types, and when no project or precompile context exists. Only the literal case fails, and it
 * puts one error text into both messages and denies saving.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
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
    /// The IOMappingVariableVerifierAttribute class checks if the data at IEC Variable parameter is valid variable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingVariableVerifierAttribute : Attribute, ILegacyDeviceVerifier, IDeviceMessage
    {
        /// <summary>
        /// Returns false only for a literal expression; text with no expression info, or a
        /// non-literal expression, passes here.
        /// </summary>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            IEventManager evMgr = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();

            if (evMgr != null && evMgr.IsCompilingOrLocating)
            {
                return true;
            }

            IOMappingAbstract ioMappingAbstract = deviceBinding as IOMappingAbstract;
            if (ioMappingAbstract == null)
            {
                return true;
            }

            IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            // Without a primary project no context is fetched, and the check passes.
            IPreCompileContext ppctxt = project != null ? AP.Deps.LanguageModelMgr.GetPrecompileContext(project.ActiveApplication) : null;
            if (ppctxt != null)
            {
                // project is non-null here, because ppctxt is only obtained through it.
                IExpressionInfo e = ppctxt.GetExpressionInfo(project.ActiveApplication, ioMappingAbstract.Variable);
                // A numeric constant in Variable is refused because it is a literal value, not a
                // mapped variable; missing expression info is not treated as an error.
                if (e != null && e.Expression != null && e.Expression.IsLiteral)
                {
                    // The message names the offending text and the Variable property.
                    string messageFormat = string.Format(CultureInfo.InvariantCulture, Resources.Strings.IOMappingVariableVerifier_InvalidValueMessage, ioMappingAbstract.Variable, Property.GetPropertyName<string>(() => ioMappingAbstract.Variable));

                    FullMessage = messageFormat;
                    ShortMessage = messageFormat;
                    Severity = Severity.Error;
                    IsDeniedSave = true;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Set only when a literal is found; a passing call keeps the text of the last failure.
        /// </summary>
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
