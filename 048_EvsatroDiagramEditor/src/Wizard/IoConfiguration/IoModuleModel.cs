/*
 * Wraps a hardware module model with a name and a display text for the I/O configuration wizard.
 * The I/O point count is read from the wrapped module.
 */
using System.Diagnostics;
using CommunityToolkit.Diagnostics;
using NetExtensions;
using Evsatro.DiagramEditor.Wizard.Hardware;

namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    /// <summary>
    /// The debugger shows the module as "Name: Text".
    /// </summary>
    [DebuggerDisplay("{Name}: {Text}")]
    internal class IoModuleModel : IIoModuleModel
    {
        public IoModuleModel(IModuleModel moduleModel, string name, string text)
        {
            Guard.IsNotNull(moduleModel, nameof(moduleModel));
            // Both strings must contain non-whitespace text; the module model must not be null.
            Guard.IsNotNullOrWhiteSpace(name, nameof(name));
            Guard.IsNotNullOrWhiteSpace(text, nameof(text));

            ModuleModel = moduleModel;
            Name = name;
            Text = text;
        }

        /// <inheritdoc />
        public IModuleModel ModuleModel { get; }

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public string Text { get; }

        /// <inheritdoc />
        public int NumberOfIOPoints => ModuleModel.IoPoints;
    }
}
